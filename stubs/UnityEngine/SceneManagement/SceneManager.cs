// Part of the Unity engine stand-in: scenes (SceneManager); loading one unloads the old scene's objects and runs EngineDriver.SceneSetup.
namespace UnityEngine.SceneManagement
{
    public static partial class SceneManager
    {
        // The scene is loaded at the end of the current frame.
        public static void LoadScene(string sceneName) => Runtime.QueueSceneLoad(sceneName, null);
        // Loaded at the end of the frame once allowSceneActivation is true.
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            var op = new AsyncOperation();
            Runtime.QueueSceneLoad(sceneName, op);
            return op;
        }
    }
}
