// Stand-in for the engine's loaded-scene record: the root objects of one scene.
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    internal sealed class SceneData
    {
        static int lastHandle;
        internal readonly int handle = ++lastHandle, buildIndex;
        internal readonly string name;
        internal readonly List<GameObject> roots = new List<GameObject>();
        internal bool isLoaded;

        internal SceneData(int buildIndex, string name) { this.buildIndex = buildIndex; this.name = name; }
    }
}
