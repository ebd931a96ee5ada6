// Part of the Unity engine stand-in: scenes (Scene, SceneManager); loading one unloads the old scene's objects and runs EngineDriver.SceneSetup.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public partial struct Scene
    {
        internal Scene(string name) { this.name = name; }

        public string name { get; }
    }

    public static partial class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        internal static void RaiseSceneLoaded(string name) => sceneLoaded?.Invoke(new Scene(name), LoadSceneMode.Single);

        // The scene is loaded at the end of the current frame.
        public static void LoadScene(string sceneName) => Runtime.QueueSceneLoad(sceneName, null);
        // Loaded at the end of the frame once allowSceneActivation is true; until then progress stays at 0.9.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            Runtime.QueueSceneLoad(sceneName, op);
            return op;
        }
        public static Scene GetActiveScene() => new Scene(Runtime.s_activeScene);
    }
}
