// Part of the Unity engine stand-in: the engine's inner state (objects, behaviours, coroutines, invokes, destruction, scene loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Threading;

namespace UnityEngine
{
    internal sealed class CoroutineState
    {
        public MonoBehaviour owner;
        public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        public object wait;
        public double resumeAt;
        public int waitFrame;
        public bool done;
    }

    internal sealed class InvokeEntry
    {
        public MonoBehaviour owner;
        public string method;
        public double time;
        public float repeat;
    }

    internal static partial class Runtime
    {
        internal static readonly List<GameObject> s_objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> s_behaviours = new List<MonoBehaviour>();
        internal static readonly List<CoroutineState> s_coroutines = new List<CoroutineState>();
        internal static readonly List<InvokeEntry> s_invokes = new List<InvokeEntry>();
        internal static readonly List<Object> s_destroyQueue = new List<Object>();
        internal static readonly List<KeyValuePair<Object, double>> s_timedDestroys = new List<KeyValuePair<Object, double>>();
        internal static readonly List<SceneLoad> s_sceneLoads = new List<SceneLoad>();
        internal static readonly Dictionary<string, GameObject> s_prefabs = new Dictionary<string, GameObject>();
        internal static string s_activeScene = "";
        internal static int s_suspendAwake;
        internal static Thread s_mainThread = Thread.CurrentThread;
        internal static int s_pendingNetwork;

        internal sealed class SceneLoad
        {
            public string name;
            public AsyncOperation op;
        }

        internal static void Register(GameObject go) => s_objects.Add(go);

        // scene objects (not prefab assets, not destroyed)
        internal static IEnumerable<GameObject> LiveObjects()
        {
            for (int i = 0; i < s_objects.Count; i++)
            {
                GameObject go = s_objects[i];
                if (go.IsLive) yield return go;
            }
        }

        internal static void AddBehaviour(MonoBehaviour mb, bool awake)
        {
            s_behaviours.Add(mb);
            if (awake && s_suspendAwake == 0) mb.RefreshState();
        }

        // Awake / OnEnable / OnDisable for a subtree whose active state may have changed.
        internal static void RefreshActive(GameObject go)
        {
            if (s_suspendAwake > 0 || go.m_destroyed || !go.IsLive) return;
            foreach (Component c in go.m_components.ToArray())
                if (c is MonoBehaviour mb) mb.RefreshState();
            foreach (Transform child in go.m_transform.m_children.ToArray())
                RefreshActive(child.m_gameObject);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var s = new CoroutineState { owner = owner };
            s.stack.Push(routine);
            s_coroutines.Add(s);
            Advance(s);
            return new Coroutine(s);
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<CoroutineState> match)
        {
            foreach (CoroutineState s in s_coroutines)
                if (s.owner == (object)owner && (match == null || match(s))) s.done = true;
        }

        static void Advance(CoroutineState s)
        {
            while (!s.done)
            {
                IEnumerator top = s.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); s.done = true; return; }
                if (s.done) return;
                if (!more)
                {
                    s.stack.Pop();
                    if (s.stack.Count == 0) { s.done = true; return; }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested) { s.stack.Push(nested); continue; }
                s.wait = current;
                s.waitFrame = Time.frameCount;
                if (current is WaitForSeconds w) s.resumeAt = Time.s_time + w.m_Seconds;
                return;
            }
        }

        static bool IsReady(CoroutineState s, bool endOfFrame)
        {
            object w = s.wait;
            if (w is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || s.waitFrame >= Time.frameCount) return false;
            if (w == null) return true;
            if (w is WaitForSeconds) return Time.s_time >= s.resumeAt - 1e-6;
            if (w is Coroutine c) return c.m_state.done;
            if (w is AsyncOperation op) return op.isDone;
            return true;
        }

        internal static void StepCoroutines(bool endOfFrame)
        {
            foreach (CoroutineState s in s_coroutines.ToArray())
            {
                if (s.done) continue;
                if (s.owner.m_destroyed || !s.owner.m_gameObject.activeInHierarchy) { s.done = true; continue; }
                if (IsReady(s, endOfFrame)) Advance(s);
            }
            s_coroutines.RemoveAll(s => s.done);
        }

        // true while something a coroutine waits on (other than a scene load) is still running, e.g. a web request
        internal static bool ExternalWorkPending()
        {
            if (Volatile.Read(ref s_pendingNetwork) > 0) return true;
            foreach (CoroutineState s in s_coroutines)
                if (!s.done && (IsExternal(s.wait) || (s.stack.Count > 0 && IsExternal(s.stack.Peek())))) return true;
            return false;
        }

        static bool IsExternal(object w) =>
            (w is AsyncOperation op && w.GetType() != typeof(AsyncOperation) && !op.isDone) || (w is WWW www && !www.isDone);

        // ---- invokes ----
        internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat) =>
            s_invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.s_time + Math.Max(0f, time), repeat = repeat });
        internal static void CancelInvoke(MonoBehaviour owner, string method) =>
            s_invokes.RemoveAll(e => e.owner == (object)owner && (method == null || e.method == method));

        internal static void StepInvokes()
        {
            foreach (InvokeEntry e in s_invokes.ToArray())
            {
                if (!s_invokes.Contains(e) || Time.s_time < e.time - 1e-6) continue;
                if (e.owner.m_destroyed) { s_invokes.Remove(e); continue; }
                if (e.repeat > 0f) e.time += e.repeat; else s_invokes.Remove(e);
                Messages.Invoke(e.owner, e.method, null, false, out bool found);
                if (!found) Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called.");
            }
            foreach (KeyValuePair<Object, double> d in s_timedDestroys.ToArray())
                if (Time.s_time >= d.Value - 1e-6) { s_timedDestroys.Remove(d); MarkForDestroy(d.Key); }
        }

        // ---- destruction ----
        internal static void ScheduleDestroy(Object obj, double time) => s_timedDestroys.Add(new KeyValuePair<Object, double>(obj, time));

        internal static void MarkForDestroy(Object obj)
        {
            if (!s_destroyQueue.Contains(obj)) s_destroyQueue.Add(obj);
        }

        internal static void FlushDestroyQueue()
        {
            for (int guard = 0; guard < 100 && s_destroyQueue.Count > 0; guard++)
            {
                Object[] batch = s_destroyQueue.ToArray();
                s_destroyQueue.Clear();
                foreach (Object o in batch) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.m_destroyed) return;
            if (obj is GameObject go) DestroyGameObject(go);
            else if (obj is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
            else if (obj is Component c) DestroyComponent(c);
            else obj.m_destroyed = true;
        }

        static void DestroyGameObject(GameObject go)
        {
            if (go.IsLive)
            {
                NotifyDisable(go);
                NotifyDestroy(go);
            }
            if (go.m_destroyed) return;
            go.m_transform.m_parent?.m_children.Remove(go.m_transform);
            MarkDestroyed(go);
        }

        static void NotifyDisable(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
                if (c is MonoBehaviour mb && mb.m_enabledNotified && !mb.m_destroyed) { mb.m_enabledNotified = false; Messages.Call(mb, "OnDisable"); }
            foreach (Transform t in go.m_transform.m_children.ToArray()) NotifyDisable(t.m_gameObject);
        }

        static void NotifyDestroy(GameObject go)
        {
            foreach (Component c in go.m_components.ToArray())
                if (c is MonoBehaviour mb && mb.m_awoken && !mb.m_destroyed) { mb.m_awoken = false; Messages.Call(mb, "OnDestroy"); }
            foreach (Transform t in go.m_transform.m_children.ToArray()) NotifyDestroy(t.m_gameObject);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_destroyed = true;
            s_objects.Remove(go);
            foreach (Component c in go.m_components) { c.m_destroyed = true; c.OnRemoved(); }
            foreach (Transform t in go.m_transform.m_children) MarkDestroyed(t.m_gameObject);
            foreach (CoroutineState s in s_coroutines) if (s.owner.m_destroyed) s.done = true;
            s_invokes.RemoveAll(e => e.owner.m_destroyed);
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb && c.m_gameObject.IsLive)
            {
                if (mb.m_enabledNotified) { mb.m_enabledNotified = false; Messages.Call(mb, "OnDisable"); }
                if (mb.m_awoken) { mb.m_awoken = false; Messages.Call(mb, "OnDestroy"); }
            }
            if (c.m_destroyed) return;
            c.m_gameObject.m_components.Remove(c);
            c.m_destroyed = true;
            c.OnRemoved();
            if (c is MonoBehaviour m) { StopCoroutines(m, null); CancelInvoke(m, null); }
        }

        // ---- scenes ----
        internal static void QueueSceneLoad(string name, AsyncOperation op) =>
            s_sceneLoads.Add(new SceneLoad { name = name, op = op });

        internal static void ProcessSceneLoads()
        {
            foreach (SceneLoad load in s_sceneLoads.ToArray())
            {
                if (load.op != null && !load.op.allowSceneActivation) continue;
                s_sceneLoads.Remove(load);
                PerformLoad(load.name);
                load.op?.SetDone();
            }
        }

        static void PerformLoad(string name)
        {
            foreach (GameObject go in s_objects.ToArray())
                if (go.IsLive && go.m_transform.m_parent == null && !go.m_dontDestroy) DestroyNow(go);
            s_activeScene = name;
            if (EngineDriver.SceneSetup.TryGetValue(name, out Action setup) && setup != null) setup();
            EngineDriver.RaiseSceneLoaded(name);
        }
    }
}
