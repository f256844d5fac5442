// Stand-in for the engine's SceneManager: scenes loaded by build index from the host's builders.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;
        public static event UnityAction<Scene> sceneUnloaded;

        internal static void Reset() { sceneLoaded = null; sceneUnloaded = null; }
        internal static void Loaded(SceneData s, LoadSceneMode mode) => sceneLoaded?.Invoke(new Scene(s), mode);
        internal static void Unloaded(SceneData s) => sceneUnloaded?.Invoke(new Scene(s));

        public static int sceneCount => EngineHost.loaded.Count;
        public static Scene GetSceneAt(int index) => new Scene(EngineHost.loaded[index]);
        public static Scene GetActiveScene() => new Scene(EngineHost.active);
        public static bool SetActiveScene(Scene scene)
        {
            if (!scene.isLoaded) return false;
            EngineHost.active = scene.data;
            return true;
        }
        public static Scene GetSceneByBuildIndex(int buildIndex) => new Scene(EngineHost.loaded.Find(s => s.buildIndex == buildIndex));
        public static Scene GetSceneByName(string name) => new Scene(EngineHost.loaded.Find(s => s.name == name));

        public static void LoadScene(int sceneBuildIndex) => LoadScene(sceneBuildIndex, LoadSceneMode.Single);
        public static void LoadScene(string sceneName) => LoadScene(sceneName, LoadSceneMode.Single);
        public static void LoadScene(string sceneName, LoadSceneMode mode) => LoadScene(EngineHost.IndexOf(sceneName), mode);
        public static void LoadScene(int sceneBuildIndex, LoadSceneMode mode) => EngineHost.Load(sceneBuildIndex, mode, null);

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex) => LoadSceneAsync(sceneBuildIndex, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName) => LoadSceneAsync(sceneName, LoadSceneMode.Single);
        public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode) => LoadSceneAsync(EngineHost.IndexOf(sceneName), mode);
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            EngineHost.Load(sceneBuildIndex, mode, op);
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex) => UnloadSceneAsync(GetSceneByBuildIndex(sceneBuildIndex));
        public static AsyncOperation UnloadSceneAsync(string sceneName) => UnloadSceneAsync(GetSceneByName(sceneName));
        public static AsyncOperation UnloadSceneAsync(Scene scene) => scene.isLoaded ? EngineHost.Unload(scene.data) : null;
    }
}
