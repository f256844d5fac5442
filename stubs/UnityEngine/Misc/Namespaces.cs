// Stand-in for engine namespaces that src/ imports without using their types (one type each so the imports resolve).
namespace UnityEngine.UIElements { public class VisualElement { } }
namespace UnityEngine.U2D { public class SpriteAtlas : UnityEngine.Object { } }
namespace Unity.Collections.LowLevel.Unsafe { public static class UnsafeUtility { } }
