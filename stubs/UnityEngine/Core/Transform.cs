// Stand-in for UnityEngine.Transform: the hierarchy (parent, ordered children, Find by path, sibling order)
// and local/world position, rotation and scale. Re-parenting under an inactive/active parent runs
// OnDisable/OnEnable as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World, Self }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        Vector3 m_LocalPosition;
        Quaternion m_LocalRotation = Quaternion.identity;
        Vector3 m_LocalScale = Vector3.one;

        internal Transform() { }

        // Replaces this Transform by a RectTransform in place (same slot in the parent, same children).
        internal RectTransform ToRect()
        {
            var go = m_GameObject;
            var rt = new RectTransform { m_Parent = m_Parent, m_LocalRotation = m_LocalRotation, m_LocalScale = m_LocalScale };
            rt.LocalPos = m_LocalPosition;
            rt.m_GameObject = go;
            rt.m_Children.AddRange(m_Children);
            foreach (var c in m_Children) c.m_Parent = rt;
            if (m_Parent != null) m_Parent.m_Children[m_Parent.m_Children.IndexOf(this)] = rt;
            go.m_Components[go.m_Components.IndexOf(this)] = rt;
            go.m_Transform = rt;
            m_Children.Clear();
            m_Destroyed = true;
            return rt;
        }

        public Transform parent { get => m_Parent; set => SetParent(value, true); }
        public int childCount => m_Children.Count;

        public Transform GetChild(int index) => m_Children[index];
        /// <summary>
        /// This enumerates a snapshot of the children, so re-parenting during a foreach neither
        /// skips nor repeats a child. Unity's enumerator reads the live child list by index.
        /// </summary>
        public IEnumerator GetEnumerator() => m_Children.ToArray().GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            var go = m_GameObject;
            bool was = go.activeInHierarchy;
            m_Parent?.m_Children.Remove(this);
            m_Parent = p;
            p?.m_Children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p != null ? p.lossyScale : Vector3.one;
                m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            bool now = go.activeInHierarchy;
            if (go.live && was != now) { if (now) Engine.Activate(go); else Engine.Deactivate(go); }
        }

        static float Div(float a, float b) => b == 0f ? 0f : a / b;

        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                Transform next = null;
                foreach (var c in t.m_Children) if (c.m_GameObject.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public void SetSiblingIndex(int index)
        {
            // A root does nothing here. Unity reorders it among its scene's root objects.
            if (m_Parent == null) return;
            var l = m_Parent.m_Children;
            l.Remove(this);
            l.Insert(Math.Max(0, Math.Min(index, l.Count)), this);
        }
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.m_Parent) if (t == p) return true; return false; }

        // A RectTransform keeps its anchored position instead and derives this from it.
        internal virtual Vector3 LocalPos { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Vector3 localPosition { get => LocalPos; set => LocalPos = value; }
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        public Vector3 localEulerAngles { get => m_LocalRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }

        public Vector3 position
        {
            get => m_Parent == null ? LocalPos : m_Parent.TransformPoint(LocalPos);
            set => localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale);


        public Vector3 TransformPoint(Vector3 p)
        {
            var q = LocalPos + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
            return m_Parent == null ? q : m_Parent.TransformPoint(q);
        }
        public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            var q = m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
            return Unscale(Quaternion.Inverse(m_LocalRotation) * (q - LocalPos));
        }
        public Vector3 InverseTransformVector(Vector3 v)
        {
            var q = m_Parent == null ? v : m_Parent.InverseTransformVector(v);
            return Unscale(Quaternion.Inverse(m_LocalRotation) * q);
        }
        Vector3 Unscale(Vector3 v) => new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));

        public void Translate(Vector3 v, Space space = Space.Self) => position += space == Space.Self ? rotation * v : v;
        public void Rotate(Vector3 axis, float angle, Space space = Space.Self)
        {
            var q = Quaternion.AngleAxis(angle, axis);
            if (space == Space.Self) localRotation = m_LocalRotation * q; else rotation = q * rotation;
        }
    }
}
