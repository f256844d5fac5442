// Stand-in for the engine's UnityEvent: persistent calls (wired by the scene builder) and run-time listeners.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    /// <summary>A call wired in the scene: kept by RemoveAllListeners; with a fixed argument when hasArgument.</summary>
    [Serializable]
    public class PersistentCall
    {
        public Delegate call;
        public object argument;
        public bool hasArgument;
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] List<PersistentCall> persistentCalls = new List<PersistentCall>();
        // Run-time listeners live outside the event, so that Instantiate does not copy them (as in the engine).
        static readonly ConditionalWeakTable<UnityEventBase, List<Delegate>> runtime = new ConditionalWeakTable<UnityEventBase, List<Delegate>>();
        List<Delegate> listeners => runtime.GetValue(this, _ => new List<Delegate>());

        /// <summary>
        /// Unity adds persistent calls only in the editor, through UnityEventTools, as a target and
        /// method; this stub stores the delegate itself.
        /// </summary>
        public void AddPersistentListener(Delegate call) => persistentCalls.Add(new PersistentCall { call = call });
        public void AddPersistentListener<TArg>(UnityAction<TArg> call, TArg argument) =>
            persistentCalls.Add(new PersistentCall { call = call, argument = argument, hasArgument = true });
        public void RemoveAllListeners() => listeners.Clear();
        protected void Add(Delegate call) => listeners.Add(call);
        /// <summary>
        /// List.Remove takes out only the first equal delegate, while Unity removes every runtime
        /// listener with the same target and method.
        /// </summary>
        protected void Remove(Delegate call) => listeners.Remove(call);

        protected void Fire(params object[] args)
        {
            foreach (var p in persistentCalls.ToArray())
                Call(p.call, p.hasArgument ? new[] { p.argument } : p.call.Method.GetParameters().Length == 0 ? new object[0] : args);
            foreach (var l in listeners.ToArray()) Call(l, args);
        }

        static void Call(Delegate d, object[] args)
        {
            try { d.DynamicInvoke(args); }
            catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void RemoveListener(UnityAction call) => Remove(call);
        public void Invoke() => Fire();
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void RemoveListener(UnityAction<T0> call) => Remove(call);
        public void Invoke(T0 arg0) => Fire(arg0);
    }
}
