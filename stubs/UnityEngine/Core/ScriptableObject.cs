// Stand-in for the engine's ScriptableObject: a data object outside the scenes.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            var so = (T)Activator.CreateInstance(typeof(T), true);
            so.name = "";
            Messages.Send(so, "Awake");
            Messages.Send(so, "OnEnable");
            return so;
        }
    }
}
