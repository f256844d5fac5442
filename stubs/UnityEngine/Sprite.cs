// Stand-in for the engine's Sprite (placeholder art: a name and nothing drawn).
namespace UnityEngine
{
    public class Sprite
    {
    }
}
