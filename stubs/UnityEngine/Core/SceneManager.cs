// Stand-in for the engine's SceneManager: scenes loaded by build index from the host's builders.
using UnityEngine.Events;

namespace UnityEngine.SceneManagement
{
    public enum LoadSceneMode { Single, Additive }

    public static class SceneManager
    {
        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static void Reset() => sceneLoaded = null;
        internal static void Loaded(SceneData s, LoadSceneMode mode) => sceneLoaded?.Invoke(new Scene(s), mode);

        public static Scene GetActiveScene() => new Scene(EngineHost.active);
        public static Scene GetSceneByBuildIndex(int buildIndex) => new Scene(EngineHost.loaded.Find(s => s.buildIndex == buildIndex));

        /// <summary>
        /// Scenes load only by build index here; Unity also has overloads that take a scene name or
        /// LoadSceneParameters.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex) => EngineHost.Load(sceneBuildIndex, LoadSceneMode.Single, null);

        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            EngineHost.Load(sceneBuildIndex, mode, op);
            return op;
        }

        public static AsyncOperation UnloadSceneAsync(int sceneBuildIndex)
        {
            var scene = GetSceneByBuildIndex(sceneBuildIndex);
            return scene.isLoaded ? EngineHost.Unload(scene.data) : null;
        }
    }
}
