// Stand-in for the engine's AsyncOperation: a job that finishes on a later frame.
using System;

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        Action<AsyncOperation> done;
        public bool isDone { get; private set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }

        public event Action<AsyncOperation> completed
        {
            add { if (isDone) value(this); else done += value; }
            remove => done -= value;
        }

        protected internal void Finish()
        {
            if (isDone) return;
            progress = 1f;
            isDone = true;
            done?.Invoke(this);
        }
    }
}
