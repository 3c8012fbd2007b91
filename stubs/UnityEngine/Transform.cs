// Stand-in for the Unity engine: UnityEngine.Transform (hierarchy, sibling order, position/rotation/scale).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Place in the hierarchy and pose. World pose = parent's world pose applied to the local one
    /// (position + rotation * (lossyScale * local)); enough for what the game reads.
    /// </summary>
    public class Transform : Component, IEnumerable
    {
        [NoClone] internal Transform m_Parent;
        [NoClone] internal List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition;
        internal Quaternion m_LocalRotation = Quaternion.identity;
        internal Vector3 m_LocalEuler;
        internal Vector3 m_LocalScale = Vector3.one;

        protected Transform()
        {
        }

        // ---- hierarchy ----

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while (t.m_Parent != null) t = t.m_Parent;
                return t;
            }
        }

        public int childCount { get { return m_Children.Count; } }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == this || (parent != null && parent.IsChildOf(this)))
            {
                Debug.LogError("SetParent: cannot make " + name + " a child of itself or of its own child");
                return;
            }
            if (parent == m_Parent) return;
            Vector3 wp = position;
            Quaternion wr = rotation;
            Vector3 ws = lossyScale;
            AttachTo(parent);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                SetLossyScale(ws);
            }
            EngineLoop.RefreshTree(m_GameObject);
        }

        /// <summary>Moves this under parent (last child) without touching local values or sending messages.</summary>
        internal void AttachTo(Transform parent)
        {
            if (m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = parent;
            if (parent != null) parent.m_Children.Add(this);
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Children.Count)
                throw new UnityException("Transform child out of bounds");
            return m_Children[index];
        }

        /// <summary>
        /// The child with this name, or the descendant at this path ("a/b"). On an auto (placeholder)
        /// object a missing child is made on first use.
        /// </summary>
        public Transform Find(string n)
        {
            if (n == null) throw new ArgumentNullException("n");
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.m_Children)
                    if (!c.m_Destroyed && c.name == part) { next = c; break; }
                if (next == null)
                {
                    if (!t.m_GameObject.m_Auto || t.m_Destroyed) return null;
                    next = t.MakeAutoChild(part);
                }
                t = next;
            }
            return t;
        }

        internal Transform FindNoAuto(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.m_Children)
                    if (!c.m_Destroyed && c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        Transform MakeAutoChild(string childName)
        {
            GameObject g = GameObject.CreateRaw(childName, typeof(RectTransform));
            g.m_Auto = true;
            g.transform.AttachTo(this);
            EngineLoop.Register(g);
            return g.transform;
        }

        public Transform FindChild(string n) { return Find(n); }

        public bool IsChildOf(Transform parent)
        {
            for (Transform t = this; t != null; t = t.m_Parent)
                if (t == parent) return true;
            return false;
        }

        public int GetSiblingIndex()
        {
            // A root always gives 0 here, and SetSiblingIndex leaves it where it is, while in
            // Unity a root has a place among the scene's root objects.
            return m_Parent == null ? 0 : m_Parent.m_Children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            if (m_Parent == null) return;
            List<Transform> list = m_Parent.m_Children;
            list.Remove(this);
            if (index < 0) index = 0;
            if (index > list.Count) index = list.Count;
            list.Insert(index, this);
        }

        public void SetAsFirstSibling() { SetSiblingIndex(0); }

        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

        public void DetachChildren()
        {
            foreach (Transform c in m_Children.ToArray())
                c.SetParent(null, true);
        }

        public IEnumerator GetEnumerator()
        {
            return m_Children.ToArray().GetEnumerator();
        }

        // ---- pose ----

        internal virtual Vector3 GetLocalPosition() { return m_LocalPosition; }

        internal virtual void SetLocalPosition(Vector3 v) { m_LocalPosition = v; }

        public Vector3 localPosition
        {
            get { return GetLocalPosition(); }
            set { SetLocalPosition(value); }
        }

        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.TransformPoint(localPosition); }
            set { localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set
            {
                m_LocalRotation = value;
                m_LocalEuler = value.eulerAngles;
            }
        }

        public Quaternion rotation
        {
            get { return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation; }
            set { localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_LocalEuler; }
            set
            {
                m_LocalEuler = Quaternion.NormalizeAngles(value);
                m_LocalRotation = Quaternion.Euler(value);
            }
        }

        public Vector3 eulerAngles
        {
            get
            {
                if (m_Parent == null || m_Parent.rotation == Quaternion.identity) return m_LocalEuler;
                return rotation.eulerAngles;
            }
            set
            {
                if (m_Parent == null || m_Parent.rotation == Quaternion.identity) localEulerAngles = value;
                else rotation = Quaternion.Euler(value);
            }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        public Vector3 lossyScale
        {
            // Scales are multiplied axis by axis, so a rotated child under an unevenly scaled
            // parent gets no shear here, unlike Unity's matrix-based lossyScale and
            // TransformPoint.
            get { return m_Parent == null ? m_LocalScale : Vector3.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        internal void SetLossyScale(Vector3 world)
        {
            if (m_Parent == null) { m_LocalScale = world; return; }
            Vector3 ps = m_Parent.lossyScale;
            m_LocalScale = new Vector3(Div(world.x, ps.x), Div(world.y, ps.y), Div(world.z, ps.z));
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Vector3 TransformPoint(Vector3 p)
        {
            return position + rotation * Vector3.Scale(lossyScale, p);
        }

        public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 v = Quaternion.Inverse(rotation) * (p - position);
            Vector3 s = lossyScale;
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }

        public Vector3 InverseTransformPoint(float x, float y, float z) { return InverseTransformPoint(new Vector3(x, y, z)); }

        public Vector3 TransformDirection(Vector3 d) { return rotation * d; }

        public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }

        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }

        public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z)); }
    }

    public class UnityException : Exception
    {
        public UnityException() { }
        public UnityException(string message) : base(message) { }
    }
}
