// Part of the Unity engine stand-in: the driver that runs frames for the start and the tests (EngineDriver).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace UnityEngine
{
    public static partial class EngineDriver
    {
        // Time.deltaTime of every frame
        public static float FrameTime { get; set; } = 1f / 30f;

        // makes the objects of a scene when it is loaded by name (scenes themselves are not in the repository)
        public static Dictionary<string, Action> SceneSetup { get; } = new Dictionary<string, Action>();

        public static string ActiveSceneName => Runtime.s_activeScene;

        // Application.Quit was called: the app ends.
        public static bool QuitRequested => Application.s_quitRequested;

        public static event Action<string> SceneLoaded;
        internal static void RaiseSceneLoaded(string name) => SceneLoaded?.Invoke(name);

        // web requests in flight are counted (RunUntil sleeps while any is pending)
        internal static void RequestStarted() => Interlocked.Increment(ref Runtime.s_pendingNetwork);
        internal static void RequestFinished() => Interlocked.Decrement(ref Runtime.s_pendingNetwork);

        static partial void ResetInput();
        static partial void ResetPhysics();
        static partial void ResetStorage();
        static partial void ResetCamera();
        static partial void StepInput();
        static partial void StepTriggers();

        public static void Reset(string dataDir)
        {
            Runtime.s_mainThread = Thread.CurrentThread;
            foreach (GameObject go in Runtime.s_objects.ToArray())
                if (go.m_transform.m_parent == null) Runtime.DestroyNow(go);
            foreach (GameObject go in Runtime.s_objects.ToArray()) go.m_destroyed = true;
            Runtime.s_objects.Clear();
            Runtime.s_behaviours.Clear();
            Runtime.s_coroutines.Clear();
            Runtime.s_invokes.Clear();
            Runtime.s_destroyQueue.Clear();
            Runtime.s_timedDestroys.Clear();
            Runtime.s_sceneLoads.Clear();
            Runtime.s_prefabs.Clear();
            Runtime.s_activeScene = "";
            Runtime.s_suspendAwake = 0;
            SceneSetup.Clear();
            Time.Reset();
            Application.SetDataDir(dataDir);
            Application.s_quitRequested = false;
            Resources.ClearCache();
            ResetInput();
            ResetPhysics();
            ResetStorage();
            ResetCamera();
        }

        // Runs one frame.
        public static void Step()
        {
            Time.Advance(FrameTime);
            MonoBehaviour[] all = Runtime.s_behaviours.ToArray();
            foreach (MonoBehaviour mb in all)
                if (!mb.m_destroyed && mb.m_enabledNotified && !mb.m_started)
                {
                    mb.m_started = true;
                    Messages.Call(mb, "Start");
                }
            StepInput();
            foreach (MonoBehaviour mb in all)
                if (!mb.m_destroyed && mb.m_enabledNotified && mb.m_started) Messages.Call(mb, "Update");
            Runtime.StepInvokes();
            Runtime.StepCoroutines(false);
            StepTriggers();
            foreach (MonoBehaviour mb in Runtime.s_behaviours.ToArray())
                if (!mb.m_destroyed && mb.m_enabledNotified && mb.m_started) Messages.Call(mb, "LateUpdate");
            Runtime.StepCoroutines(true);
            Runtime.FlushDestroyQueue();
            Runtime.ProcessSceneLoads();
            Runtime.FlushDestroyQueue();
            Runtime.s_behaviours.RemoveAll(b => b.m_destroyed);
        }

        // Steps until engine time has advanced by the given seconds.
        public static void Run(float seconds)
        {
            double end = Time.s_time + seconds - 1e-6;
            while (Time.s_time < end) Step();
        }

        // Steps until done() holds (checked after each frame) or maxSeconds of engine time have passed.
        public static bool RunUntil(Func<bool> done, float maxSeconds = 60f)
        {
            double end = Time.s_time + maxSeconds - 1e-6;
            while (true)
            {
                Step();
                if (done()) return true;
                if (Time.s_time >= end) return done();
                // a frame takes real time while a request runs, as on a device, so engine time keeps pace with it
                if (Runtime.ExternalWorkPending()) Thread.Sleep((int)(FrameTime * 1000));
            }
        }

        // The phone app going to the background (true) or back (false): OnApplicationPause to every active script.
        public static void ApplicationPause(bool paused) => Broadcast("OnApplicationPause", paused, true);

        internal static void Broadcast(string message, object arg, bool hasArg)
        {
            foreach (MonoBehaviour mb in Runtime.s_behaviours.ToArray())
                if (!mb.m_destroyed && mb.m_gameObject.IsLive && mb.m_gameObject.activeInHierarchy) Messages.Send(mb, message, arg, hasArg);
        }

        // Makes a prefab asset that Resources.Load<GameObject>(resourcePath) returns; it and what is added under it get no messages.
        public static GameObject CreatePrefab(string resourcePath)
        {
            string name = resourcePath.Substring(resourcePath.LastIndexOf('/') + 1);
            var go = new GameObject(name) { m_isAsset = true };
            Runtime.s_prefabs[resourcePath] = go;
            return go;
        }

        // The prefab registered under an asset name: the resource path itself, or an asset-bundle name such as
        // "Assets/Resources/Prefabs/x.prefab" (without that prefix and the extension).
        internal static GameObject FindPrefab(string assetName)
        {
            if (assetName == null) return null;
            if (Runtime.s_prefabs.TryGetValue(assetName, out GameObject go) && !go.m_destroyed) return go;
            string n = assetName;
            const string prefix = "Assets/Resources/";
            if (n.StartsWith(prefix, StringComparison.OrdinalIgnoreCase)) n = n.Substring(prefix.Length);
            string ext = Path.GetExtension(n);
            if (ext.Length > 0) n = n.Substring(0, n.Length - ext.Length);
            return n != assetName && Runtime.s_prefabs.TryGetValue(n, out go) && !go.m_destroyed ? go : null;
        }
    }
}
