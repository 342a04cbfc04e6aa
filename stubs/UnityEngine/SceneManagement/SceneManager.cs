// Stand-in for UnityEngine.SceneManagement (SceneManager, Scene, LoadSceneMode): plain, scenes built by the host's registered builders, for running the game's scripts without Unity.
namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single = 0, Additive = 1 }

    public struct Scene
    {
        public string name { get; internal set; }
        public bool isLoaded { get { return name != null && name == Player.SceneName; } }
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() { return new Scene { name = Player.SceneName }; }
        public static Scene GetSceneByName(string name) { return name == Player.SceneName ? new Scene { name = name } : new Scene(); }
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) { Debug.LogError("SceneManager.SetActiveScene failed; scene is not loaded"); return false; }
            return true;
        }

        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode = LoadSceneMode.Single)
        {
            // mode is ignored here, so Additive gets the same Player.LoadScene call as Single;
            // Unity adds the scene beside those already loaded.
            var op = new AsyncOperation { Activate = () => Player.LoadScene(sceneName) };
            Player.PendingLoads.Add(op);
            return op;
        }
    }
}
