// Stand-in for the engine's ScriptableObject: a data object outside the scenes.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            Messages.Send(so, "Awake");
            Messages.Send(so, "OnEnable");
            return so;
        }
    }
}
