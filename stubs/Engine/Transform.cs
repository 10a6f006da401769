// Stand-in for Unity's Transform and RectTransform: the hierarchy and plain position/size values (no layout math).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;

        public Vector3 position
        {
            // World position here is just the sum of local positions up the parent chain, ignoring
            // parents' rotation and scale, whereas Unity transforms it through each parent's full
            // matrix.
            get { return m_Parent == null ? localPosition : m_Parent.position + localPosition; }
            set { localPosition = m_Parent == null ? value : value - m_Parent.position; }
        }

        public Transform parent { get { return m_Parent; } set { SetParent(value); } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

        public void SetParent(Transform parent) { SetParent(parent, true); }
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == m_Parent) return;
            var world = position;
            if (m_Parent == null) EngineLoop.roots.Remove(gameObject);
            SetParentRaw(parent);
            if (parent == null) EngineLoop.AddRoot(gameObject);
            if (worldPositionStays) position = world;
            gameObject.Refresh();
        }
        internal void SetParentRaw(Transform parent)
        {
            if (m_Parent != null) m_Parent.children.Remove(this);
            m_Parent = parent;
            if (parent != null) parent.children.Add(this);
        }

        public void SetSiblingIndex(int index)
        {
            // For a root object this call does nothing here, while Unity reorders root objects
            // within the scene.
            var s = m_Parent != null ? m_Parent.children : null;
            if (s == null) return;
            s.Remove(this);
            s.Insert(Math.Max(0, Math.Min(index, s.Count)), this);
        }
        public void SetAsFirstSibling() { SetSiblingIndex(0); }
        public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax = new Vector2(0.5f, 0.5f);
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta = new Vector2(100, 100);

        public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
        public Rect rect
        {
            get
            {
                var p = m_Parent as RectTransform;
                var size = p == null ? sizeDelta : sizeDelta + new Vector2((anchorMax.x - anchorMin.x) * p.rect.width, (anchorMax.y - anchorMin.y) * p.rect.height);
                return new Rect(-pivot.x * size.x, -pivot.y * size.y, size.x, size.y);
            }
        }
    }
}
