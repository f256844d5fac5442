// Stand-in for the engine's coroutine scheduler.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Coroutines
    {
        static readonly List<Coroutine> running = new List<Coroutine>();
        static readonly object nextFrame = new object();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, Routine = routine };
            running.Add(c);
            Step(c);
            return c;
        }

        internal static void Stop(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in running.ToArray())
                if (c.owner == (object)owner && which(c)) End(c, false);
        }

        internal static void StepAll()
        {
            foreach (var c in running.ToArray())
            {
                if (c.done || c.frame == EngineHost.frame) continue;
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) End(c, false);
                else Step(c);
            }
        }

        /// <summary>
        /// Any other yielded value resumes at the next frame's step, whereas Unity resumes
        /// WaitForEndOfFrame at the end of the same frame and WaitForFixedUpdate after the next
        /// fixed step.
        /// </summary>
        static bool Waiting(Coroutine c) => c.wait switch
        {
            WaitForSeconds _ => Time.time < c.waitUntil,
            Coroutine inner => !inner.done,
            CustomYieldInstruction y => y.keepWaiting,
            AsyncOperation op => !op.isDone,
            _ => false
        };

        static void Step(Coroutine c)
        {
            if (c.done || (c.wait != null && Waiting(c))) return;
            c.frame = EngineHost.frame;
            c.wait = null;
            bool more;
            try { more = c.Routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); Fail(c); return; }
            if (!more) { End(c, true); return; }
            var y = c.Routine.Current;
            if (y is WaitForSeconds w) c.waitUntil = Time.time + w.seconds;
            if (y is IEnumerator e2 && !(y is CustomYieldInstruction)) y = Start(c.owner, e2);
            if (y is Coroutine inner && !inner.done) inner.waiters.Add(c);
            c.wait = y ?? nextFrame;
        }

        // An exception ends the coroutine and the ones that wait on it, which never resume.
        static void Fail(Coroutine c)
        {
            End(c, false);
            foreach (var w in c.waiters) Fail(w);
        }

        static void End(Coroutine c, bool resumeWaiters)
        {
            if (c.done) return;
            c.done = true;
            running.Remove(c);
            if (!resumeWaiters) return;
            foreach (var w in c.waiters) if (!w.done) { w.wait = null; Step(w); }
        }
    }
}
