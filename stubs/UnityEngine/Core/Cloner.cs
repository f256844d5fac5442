// Stand-in for the engine's Instantiate: copies an object, its children and components.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly object keep = new object();
        static readonly MethodInfo memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        internal static Object Clone(Object original, Transform parent, (Vector3 position, Quaternion rotation)? at)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            if (!(original is GameObject) && !(original is Component))
            {
                // Anything other than a GameObject or Component gets a shallow copy here, so
                // arrays and lists it holds are shared with the original; Unity copies their
                // serialized data into new ones.
                var copy = (Object)memberwise.Invoke(original, null);
                copy.NewId();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var source = original as GameObject ?? ((Component)original).go;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            EngineHost.suppress++;
            GameObject root;
            try
            {
                root = Tree(source, map);
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, c.GetType(), map);
                root.name = source.name + "(Clone)";
                if (parent != null) root.tr.SetParent(parent, false);
                if (at != null) root.tr.SetPositionAndRotation(at.Value.position, at.Value.rotation);
            }
            finally { EngineHost.suppress--; }
            EngineHost.Refresh(root);
            return (Object)map[original];
        }

        static GameObject Tree(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(src.name) { tag = src.tag, layer = src.layer };
            if (!src.activeSelf) g.SetActive(false);
            map[src] = g;
            foreach (var c in src.components)
            {
                if (c is Transform t)
                {
                    var rt = t is RectTransform ? (Transform)g.AddComponent<RectTransform>() : g.tr;
                    CopyFields(t, rt, t.GetType(), map);
                    map[t] = rt;
                    continue;
                }
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.go = g;
                g.components.Add(copy);
                map[c] = copy;
            }
            foreach (var child in src.tr.children) Tree(child.go, map).tr.SetParent(g.tr, false);
            return g;
        }

        static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            // Every instance field is copied, private and non-serialized ones included, where
            // Unity's Instantiate copies only serialized fields and leaves the others at their
            // constructor values.
            for (var t = type; t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(Fields))
                    if (!(f.DeclaringType == typeof(Transform) && f.FieldType != typeof(Vector3) && f.FieldType != typeof(Quaternion))
                        && Remap(f.GetValue(from), map) is var value && value != keep)
                        f.SetValue(to, value);
            if (to is Behaviour b) b.awoken = b.enabledCalled = b.started = false;
        }

        static object Remap(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            if (map.TryGetValue(v, out var done)) return done;
            switch (v)
            {
                case Object _: return v;
                case Delegate d:
                    return Delegate.Combine(d.GetInvocationList().Select(x =>
                        x.Target != null && map.TryGetValue(x.Target, out var target) ? Delegate.CreateDelegate(x.GetType(), target, x.Method) : x).ToArray());
                case Array a:
                    var arr = (Array)a.Clone();
                    map[v] = arr;
                    for (int i = 0; i < arr.Length; i++) arr.SetValue(Remap(a.GetValue(i), map), i);
                    return arr;
                case IList list when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var copy = (IList)Activator.CreateInstance(v.GetType());
                    map[v] = copy;
                    foreach (var item in list) copy.Add(Remap(item, map));
                    return copy;
            }
            var type = v.GetType();
            if (type.Namespace?.StartsWith("System") == true) return keep;
            // An object of a class that is neither serializable nor from the engine assembly stays
            // shared between original and copy; Unity does not carry such a field over, so its
            // copy keeps the constructor's value.
            if (!(type.IsSerializable || type.Assembly == typeof(Object).Assembly)) return v;
            var clone = memberwise.Invoke(v, null);
            map[v] = clone;
            CopyFields(v, clone, type, map);
            return clone;
        }
    }
}
