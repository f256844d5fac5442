// Stand-in for the engine's Transform: the hierarchy and the position, rotation and scale of an object.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTr;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lp = Vector3.zero;
        Quaternion lr = Quaternion.identity;
        Vector3 ls = Vector3.one;

        internal Transform() { }

        public Transform parent { get => parentTr; set => SetParent(value); }
        public Transform root => parentTr == null ? this : parentTr.root;
        public int childCount => children.Count;
        /// <summary>
        /// An index out of range throws the list's ArgumentOutOfRangeException here, while Unity
        /// throws a UnityException for a child out of bounds.
        /// </summary>
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentTr) return;
            for (var a = p; a != null; a = a.parentTr) if (a == this) return;
            Vector3 wp = position, wsc = lossyScale;
            Quaternion wr = rotation;
            var home = go.Root.home;
            if (parentTr != null) parentTr.children.Remove(this); else home?.roots.Remove(go);
            parentTr = p;
            if (p != null) p.children.Add(this);
            else { go.home = home; home?.roots.Add(go); }
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                localScale = p == null ? wsc : Divide(wsc, p.lossyScale);
            }
            EngineHost.Refresh(go);
        }

        public Transform Find(string n)
        {
            var t = this;
            foreach (var part in n.Split('/'))
            {
                var next = t.children.Find(c => c.go.name == part);
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        List<Transform> Siblings => parentTr?.children ?? go.home?.roots.ConvertAll(g => g.tr) ?? new List<Transform> { this };
        public int GetSiblingIndex() => Siblings.IndexOf(this);
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public void SetSiblingIndex(int index)
        {
            if (parentTr == null) { var roots = go.home?.roots; if (roots == null) return; roots.Remove(go); roots.Insert(Mathf.Clamp(index, 0, roots.Count), go); return; }
            parentTr.children.Remove(this);
            parentTr.children.Insert(Mathf.Clamp(index, 0, parentTr.children.Count), this);
        }

        public Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion localRotation { get => lr; set => lr = value; }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
        public Vector3 position
        {
            get => parentTr == null ? lp : parentTr.TransformPoint(lp);
            set => lp = parentTr == null ? value : parentTr.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentTr == null ? lr : parentTr.rotation * lr;
            set => lr = parentTr == null ? value : Quaternion.Inverse(parentTr.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 lossyScale => parentTr == null ? ls : Vector3.Scale(parentTr.lossyScale, ls);

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation) { this.position = position; this.rotation = rotation; }
        public Vector3 TransformPoint(Vector3 position)
        {
            var v = lp + lr * Vector3.Scale(ls, position);
            return parentTr == null ? v : parentTr.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 position)
        {
            var v = parentTr == null ? position : parentTr.InverseTransformPoint(position);
            return Divide(Quaternion.Inverse(lr) * (v - lp), ls);
        }

        static Vector3 Divide(Vector3 a, Vector3 b) =>
            new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

        internal RectTransform BecomeRect()
        {
            var rt = new RectTransform { go = go, lp = lp, lr = lr, ls = ls, parentTr = parentTr };
            rt.children.AddRange(children);
            foreach (var c in children) c.parentTr = rt;
            if (parentTr != null) parentTr.children[parentTr.children.IndexOf(this)] = rt;
            go.components[go.components.IndexOf(this)] = rt;
            go.tr = rt;
            children.Clear();
            parentTr = null;
            destroyed = true;
            return rt;
        }
    }
}
