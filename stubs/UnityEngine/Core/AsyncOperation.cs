// Stand-in for the engine's AsyncOperation: a job that finishes on a later frame.
namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;

        internal void Finish()
        {
            progress = 1f;
            isDone = true;
        }
    }
}
