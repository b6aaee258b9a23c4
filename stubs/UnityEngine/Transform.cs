// Stand-in for Unity's Transform and RectTransform (the hierarchy, 2D placement: rotation about z and
// scale, z kept); not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 m_LocalPosition;
        /// <summary>Local rotation about z, in degrees.</summary>
        internal float m_Angle;
        internal Vector3 m_LocalScale = new Vector3(1, 1, 1);
        internal Transform m_Parent;
        internal readonly List<Transform> children = new List<Transform>();

        static void Rotate(float degrees, float x, float y, out float rx, out float ry)
        {
            if (degrees == 0) { rx = x; ry = y; return; }
            double r = degrees * Math.PI / 180.0, c = Math.Cos(r), s = Math.Sin(r);
            rx = (float)(x * c - y * s);
            ry = (float)(x * s + y * c);
        }

        static float Normalize(float degrees)
        {
            degrees %= 360f;
            return degrees < 0 ? degrees + 360f : degrees;
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        internal float WorldAngle
        {
            get => m_Parent is null ? m_Angle : m_Parent.WorldAngle + m_Angle;
            set => m_Angle = m_Parent is null ? value : value - m_Parent.WorldAngle;
        }

        // ---- placement ----

        public Vector3 localPosition
        {
            get => m_LocalPosition;
            set => m_LocalPosition = value;
        }

        public Vector3 position
        {
            get => m_Parent is null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
            set => m_LocalPosition = m_Parent is null ? value : m_Parent.InverseTransformPoint(value);
        }

        public Vector3 localScale
        {
            get => m_LocalScale;
            set => m_LocalScale = value;
        }

        /// <summary>
        /// Multiplies the scales axis by axis down the chain; Unity's lossyScale also reflects a
        /// parent's rotation under non-uniform scale, which this stub ignores.
        /// </summary>
        public Vector3 lossyScale
        {
            get
            {
                if (m_Parent is null) return m_LocalScale;
                Vector3 p = m_Parent.lossyScale;
                return new Vector3(p.x * m_LocalScale.x, p.y * m_LocalScale.y, p.z * m_LocalScale.z);
            }
        }

        public Vector3 eulerAngles
        {
            get => new Vector3(0, 0, Normalize(WorldAngle));
            // Only z is kept here; Unity's setter also applies the x and y angles.
            set => WorldAngle = value.z;
        }

        public Vector3 localEulerAngles
        {
            get => new Vector3(0, 0, Normalize(m_Angle));
            set => m_Angle = value.z;
        }

        public Quaternion rotation
        {
            get => Quaternion.Euler(0, 0, WorldAngle);
            set => WorldAngle = value.eulerAngles.z;
        }

        public Vector3 up
        {
            get
            {
                Rotate(WorldAngle, 0, 1, out float x, out float y);
                return new Vector3(x, y, 0);
            }
        }

        public Vector3 right
        {
            get
            {
                Rotate(WorldAngle, 1, 0, out float x, out float y);
                return new Vector3(x, y, 0);
            }
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, o = position;
            Rotate(WorldAngle, p.x * s.x, p.y * s.y, out float x, out float y);
            return new Vector3(o.x + x, o.y + y, o.z + p.z * s.z);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, o = position;
            Rotate(-WorldAngle, p.x - o.x, p.y - o.y, out float x, out float y);
            return new Vector3(Div(x, s.x), Div(y, s.y), Div(p.z - o.z, s.z));
        }

        /// <summary>Moves along the object's own axes (Space.Self).</summary>
        public void Translate(Vector3 translation)
        {
            Rotate(WorldAngle, translation.x, translation.y, out float x, out float y);
            Vector3 p = position;
            position = new Vector3(p.x + x, p.y + y, p.z + translation.z);
        }

        /// <summary>Turns about the object's own z axis (only z counts in 2D).</summary>
        public void Rotate(Vector3 eulers) => m_Angle += eulers.z;

        /// <summary>Turns by angle degrees about an axis of its own; only the z part of the axis counts in 2D.</summary>
        public void Rotate(Vector3 axis, float angle)
        {
            float len = (float)Math.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
            if (len > 0) m_Angle += angle * axis.z / len;
        }

        // ---- hierarchy ----

        public Transform parent
        {
            get => m_Parent;
            set => SetParent(value);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, m_Parent)) return;
            bool wasActive = m_GameObject.activeInHierarchy;
            Vector3 wp = position, ws = lossyScale;
            float wa = WorldAngle;
            AttachTo(p);
            if (worldPositionStays)
            {
                position = wp;
                WorldAngle = wa;
                Vector3 ps = p is null ? new Vector3(1, 1, 1) : p.lossyScale;
                m_LocalScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            Host.ActiveChanged(m_GameObject, wasActive);
        }

        /// <summary>Re-links the hierarchy only (no placement, no life cycle).</summary>
        internal void AttachTo(Transform p)
        {
            m_Parent?.children.Remove(this);
            m_Parent = p;
            p?.children.Add(this);
        }

        /// <summary>A child by name, or a path of names ("a/b"); inactive children count.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in t.children)
                    if (child.name == part) { next = child; break; }
                if (next is null) return null;
                t = next;
            }
            return t;
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++) yield return children[i];
        }

        public void SetAsFirstSibling() => SetSiblingIndex(0);

        public void SetSiblingIndex(int index)
        {
            // A root transform keeps its place in this stub, whereas Unity reorders root objects
            // within the scene.
            if (m_Parent is null) return;
            List<Transform> list = m_Parent.children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }
    }

    /// <summary>A UI transform: anchoredPosition is the local x,y; rect comes from sizeDelta.</summary>
    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get => new Vector2(m_LocalPosition.x, m_LocalPosition.y);
            set => m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z);
        }

        public Rect rect
        {
            get
            {
                Vector2 s = sizeDelta;
                return new Rect(s.x, s.y);
            }
        }
    }
}
