/*
 * Stands in for UnityEngine.Transform and RectTransform: the hierarchy (parent, children, sibling
 * order, SetParent keeping the world position or not), local and world position, rotation and
 * scale, and the RectTransform values the code sets (anchors, offsets, anchored position, size).
 * Layout is not computed: a RectTransform's anchored position is its local x and y.
 * GetChild past the last child of an object made from a placeholder gives a blank child.
 */
using System;
using System.Collections.Generic;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        internal Vector3 m_LocalPosition = new Vector3(0f, 0f, 0f);
        internal Quaternion m_LocalRotation = new Quaternion(0f, 0f, 0f, 1f);
        internal Vector3 m_LocalScale = new Vector3(1f, 1f, 1f);

        internal Transform()
        {
        }

        internal virtual void CopyLocal(Transform from)
        {
            m_LocalPosition = from.m_LocalPosition;
            m_LocalRotation = from.m_LocalRotation;
            m_LocalScale = from.m_LocalScale;
        }

        // ---- hierarchy ----

        public Transform parent
        {
            get { return m_Parent; }
        }

        public int childCount
        {
            get { return m_Children.Count; }
        }

        public Transform GetChild(int index)
        {
            ThrowIfDestroyed();
            if (index >= 0 && index < m_Children.Count)
            {
                return m_Children[index];
            }
            // Unity throws for every out-of-range index, whether or not the object came from a
            // placeholder.
            if (m_GameObject.m_Placeholder)
            {
                return Placeholders.ChildAt(this, index);
            }
            throw new UnityException("Transform child out of bounds");
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            ThrowIfDestroyed();
            if (p == m_Parent)
            {
                return;
            }
            for (Transform t = p; t != null; t = t.m_Parent)
            {
                if (t == this)
                {
                    Console.Error.WriteLine("Cannot make '" + name + "' a child of itself or of its descendant.");
                    return;
                }
            }
            Vector3 worldPos = position;
            Quaternion worldRot = rotation;
            Vector3 worldScale = lossyScale;
            int oldScene = m_GameObject.Scene;
            Detach();
            if (p != null && !p.m_Destroyed)
            {
                m_Parent = p;
                p.m_Children.Add(this);
            }
            else
            {
                m_GameObject.m_Scene = oldScene;
            }
            if (worldPositionStays)
            {
                position = worldPos;
                rotation = worldRot;
                Vector3 ps = m_Parent == null ? new Vector3(1f, 1f, 1f) : m_Parent.lossyScale;
                m_LocalScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
            }
            Engine.RefreshActivation(m_GameObject);
        }

        internal void Detach()
        {
            if (m_Parent != null)
            {
                m_Parent.m_Children.Remove(this);
                m_Parent = null;
            }
        }

        public void SetSiblingIndex(int index)
        {
            // A root transform is left where it is, whereas Unity moves it among the scene's root
            // objects.
            if (m_Parent == null)
            {
                return;
            }
            List<Transform> list = m_Parent.m_Children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        // Child by name path (inactive children included), as Transform.Find does.
        internal Transform FindPath(string[] parts, int from, bool activeOnly)
        {
            Transform t = this;
            for (int i = from; i < parts.Length; i++)
            {
                Transform next = null;
                foreach (Transform child in t.m_Children)
                {
                    if (child.name == parts[i] && (!activeOnly || child.m_GameObject.m_ActiveSelf))
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                t = next;
            }
            return t;
        }

        // ---- local values ----

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = value; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; }
        }

        // ---- world values ----

        public Vector3 position
        {
            get
            {
                Vector3 p = m_LocalPosition;
                for (Transform t = m_Parent; t != null; t = t.m_Parent)
                {
                    p = Rotate(t.m_LocalRotation, Mul(t.m_LocalScale, p)) + t.m_LocalPosition;
                }
                return p;
            }
            set
            {
                if (m_Parent == null)
                {
                    m_LocalPosition = value;
                    return;
                }
                m_LocalPosition = m_Parent.InverseTransformPointInternal(value);
            }
        }

        public Quaternion rotation
        {
            get
            {
                Quaternion q = m_LocalRotation;
                for (Transform t = m_Parent; t != null; t = t.m_Parent)
                {
                    q = Mul(t.m_LocalRotation, q);
                }
                return q;
            }
            set
            {
                m_LocalRotation = m_Parent == null ? value : Mul(Inverse(m_Parent.rotation), value);
            }
        }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 s = m_LocalScale;
                for (Transform t = m_Parent; t != null; t = t.m_Parent)
                {
                    s = Mul(t.m_LocalScale, s);
                }
                return s;
            }
        }

        internal Vector3 InverseTransformPointInternal(Vector3 world)
        {
            Vector3 local = m_Parent == null ? world : m_Parent.InverseTransformPointInternal(world);
            Vector3 d = local - m_LocalPosition;
            Vector3 r = Rotate(Inverse(m_LocalRotation), d);
            return new Vector3(Div(r.x, m_LocalScale.x), Div(r.y, m_LocalScale.y), Div(r.z, m_LocalScale.z));
        }

        // ---- math on the fields of Vector3 and Quaternion ----

        static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        static Vector3 Mul(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        }

        static bool IsZero(Quaternion q)
        {
            return q.x == 0f && q.y == 0f && q.z == 0f && q.w == 0f;
        }

        static Quaternion Mul(Quaternion a, Quaternion b)
        {
            if (IsZero(a))
            {
                return b;
            }
            if (IsZero(b))
            {
                return a;
            }
            return Quaternion.Mul(a, b);
        }

        static Quaternion Inverse(Quaternion q)
        {
            float n = q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w;
            if (n == 0f)
            {
                return new Quaternion(0f, 0f, 0f, 1f);
            }
            return new Quaternion(-q.x / n, -q.y / n, -q.z / n, q.w / n);
        }

        static Vector3 Rotate(Quaternion q, Vector3 v)
        {
            if (IsZero(q) || (q.x == 0f && q.y == 0f && q.z == 0f))
            {
                return v;
            }
            // v' = v + 2w(u x v) + 2u x (u x v)
            float cx = q.y * v.z - q.z * v.y;
            float cy = q.z * v.x - q.x * v.z;
            float cz = q.x * v.y - q.y * v.x;
            float dx = q.y * cz - q.z * cy;
            float dy = q.z * cx - q.x * cz;
            float dz = q.x * cy - q.y * cx;
            return new Vector3(
                v.x + 2f * (q.w * cx + dx),
                v.y + 2f * (q.w * cy + dy),
                v.z + 2f * (q.w * cz + dz));
        }
    }

    public sealed class RectTransform : Transform
    {
        internal Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);
        internal Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);
        internal Vector2 m_SizeDelta = new Vector2(100f, 100f);
        /// <summary>
        /// The pivot stays at the centre because this stub has no pivot setter, unlike Unity's
        /// RectTransform.pivot.
        /// </summary>
        internal readonly Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

        internal RectTransform()
        {
        }

        internal override void CopyLocal(Transform from)
        {
            base.CopyLocal(from);
            if (from is RectTransform r)
            {
                m_AnchorMin = r.m_AnchorMin;
                m_AnchorMax = r.m_AnchorMax;
                m_SizeDelta = r.m_SizeDelta;
            }
        }

        public Vector2 anchoredPosition
        {
            // In Unity the anchored and local positions differ by the offset from the parent's
            // pivot to the anchor reference point, so they match only when those two coincide.
            get { return new Vector2(m_LocalPosition.x, m_LocalPosition.y); }
            set { m_LocalPosition = new Vector3(value.x, value.y, m_LocalPosition.z); }
        }

        public Vector3 anchoredPosition3D
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; }
        }

        public Vector2 sizeDelta
        {
            get { return m_SizeDelta; }
            set { m_SizeDelta = value; }
        }

        public Vector2 anchorMin
        {
            get { return m_AnchorMin; }
            set { m_AnchorMin = value; }
        }

        public Vector2 anchorMax
        {
            get { return m_AnchorMax; }
            set { m_AnchorMax = value; }
        }

        public Vector2 offsetMin
        {
            get
            {
                Vector2 a = anchoredPosition;
                return new Vector2(a.x - m_SizeDelta.x * m_Pivot.x, a.y - m_SizeDelta.y * m_Pivot.y);
            }
            set
            {
                Vector2 cur = offsetMin;
                float dx = value.x - cur.x;
                float dy = value.y - cur.y;
                m_SizeDelta = new Vector2(m_SizeDelta.x - dx, m_SizeDelta.y - dy);
                Vector2 a = anchoredPosition;
                anchoredPosition = new Vector2(a.x + dx * (1f - m_Pivot.x), a.y + dy * (1f - m_Pivot.y));
            }
        }

        public Vector2 offsetMax
        {
            get
            {
                Vector2 a = anchoredPosition;
                return new Vector2(a.x + m_SizeDelta.x * (1f - m_Pivot.x), a.y + m_SizeDelta.y * (1f - m_Pivot.y));
            }
            set
            {
                Vector2 cur = offsetMax;
                float dx = value.x - cur.x;
                float dy = value.y - cur.y;
                m_SizeDelta = new Vector2(m_SizeDelta.x + dx, m_SizeDelta.y + dy);
                Vector2 a = anchoredPosition;
                anchoredPosition = new Vector2(a.x + dx * m_Pivot.x, a.y + dy * m_Pivot.y);
            }
        }
    }
}
