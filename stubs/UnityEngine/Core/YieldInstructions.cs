// Stand-in for the engine's coroutine yield instructions.
using System.Collections;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        float until = -1f;
        public float waitTime { get; set; }
        public WaitForSecondsRealtime(float time) => waitTime = time;
        public override bool keepWaiting
        {
            get
            {
                // The wait is timed with Time.unscaledTime, where Unity's WaitForSecondsRealtime
                // reads Time.realtimeSinceStartup.
                if (until < 0f) until = Time.unscaledTime + waitTime;
                bool wait = Time.unscaledTime < until;
                if (!wait) Reset();
                return wait;
            }
        }
        public override void Reset() => until = -1f;
    }
}
