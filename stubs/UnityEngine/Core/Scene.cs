// Stand-in for the engine's Scene handle.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal readonly SceneData data;
        internal Scene(SceneData data) => this.data = data;

        public int handle => data?.handle ?? 0;
        public int buildIndex => data?.buildIndex ?? -1;
        public string name => data?.name;
        public bool isLoaded => data != null && data.isLoaded;
        /// <summary>
        /// A scene without data gives an empty array here, while Unity throws ArgumentException for
        /// a scene that is not loaded.
        /// </summary>
        public GameObject[] GetRootGameObjects() => data?.roots.ToArray() ?? new GameObject[0];

        public static bool operator ==(Scene lhs, Scene rhs) => lhs.handle == rhs.handle;
        public static bool operator !=(Scene lhs, Scene rhs) => lhs.handle != rhs.handle;
        public override bool Equals(object other) => other is Scene s && s == this;
        public override int GetHashCode() => handle;
    }
}
