// Stand-in for Unity's ScrollRect, layout groups, ContentSizeFitter, LayoutElement and LayoutRebuilder: vertical sizes only, no child placement.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    [Serializable]
    public class RectOffset
    {
        public int left, right, top, bottom;
        public RectOffset() { }
        public int horizontal { get { return left + right; } }
        public int vertical { get { return top + bottom; } }
    }
}

namespace UnityEngine.UI
{
    public abstract class LayoutGroup : UIBehaviour
    {
        public RectOffset padding = new RectOffset();
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        public float spacing;
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup { }
    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class GridLayoutGroup : LayoutGroup
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }
        public Vector2 cellSize = new Vector2(100, 100);
        public Vector2 spacing;
        public Constraint constraint;
        public int constraintCount = 2;
    }

    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, PreferredSize }
        public FitMode verticalFit;
    }

    public class LayoutElement : UIBehaviour
    {
        public bool ignoreLayout;
        public float preferredHeight = -1;
    }

    public static class LayoutRebuilder
    {
        // Sets the height of every vertical ContentSizeFitter (PreferredSize) under rect, children first.
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            if (layoutRoot == null) return;
            for (int i = 0; i < layoutRoot.childCount; i++) ForceRebuildLayoutImmediate(layoutRoot.GetChild(i) as RectTransform);
            var fitter = layoutRoot.GetComponent<ContentSizeFitter>();
            if (fitter == null || !fitter.enabled || fitter.verticalFit != ContentSizeFitter.FitMode.PreferredSize) return;
            float h = PreferredHeight(layoutRoot);
            layoutRoot.sizeDelta = new Vector2(layoutRoot.sizeDelta.x, layoutRoot.sizeDelta.y + h - layoutRoot.rect.height);
        }

        static float PreferredHeight(RectTransform rt)
        {
            var le = rt.GetComponent<LayoutElement>();
            if (le != null && le.enabled && le.preferredHeight >= 0) return le.preferredHeight;
            var group = rt.GetComponent<LayoutGroup>();
            if (group == null || !group.enabled) return rt.rect.height;
            var kids = new System.Collections.Generic.List<RectTransform>();
            for (int i = 0; i < rt.childCount; i++)
            {
                var c = rt.GetChild(i) as RectTransform;
                var cle = c.GetComponent<LayoutElement>();
                if (c.gameObject.activeSelf && (cle == null || !cle.ignoreLayout)) kids.Add(c);
            }
            float h = group.padding.vertical;
            var grid = group as GridLayoutGroup;
            var hv = group as HorizontalOrVerticalLayoutGroup;
            if (grid != null)
            {
                int n = kids.Count, cols;
                if (grid.constraint == GridLayoutGroup.Constraint.FixedColumnCount) cols = grid.constraintCount;
                else if (grid.constraint == GridLayoutGroup.Constraint.FixedRowCount) cols = (int)Math.Ceiling(n / (float)Math.Max(1, grid.constraintCount));
                else cols = (int)Math.Floor((rt.rect.width - group.padding.horizontal + grid.spacing.x) / (grid.cellSize.x + grid.spacing.x));
                int rows = (int)Math.Ceiling(n / (float)Math.Max(1, cols));
                return h + rows * grid.cellSize.y + Math.Max(0, rows - 1) * grid.spacing.y;
            }
            if (group is HorizontalLayoutGroup)
            {
                float max = 0;
                foreach (var k in kids) max = Math.Max(max, PreferredHeight(k));
                return h + max;
            }
            foreach (var k in kids) h += PreferredHeight(k);
            return h + Math.Max(0, kids.Count - 1) * hv.spacing;
        }
    }

    // Drags move content.anchoredPosition with the finger (y == 0: content's top at the view's top); unless Unrestricted it snaps back inside after.
    public class ScrollRect : UIBehaviour, IInitializePotentialDragHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        /// <summary>
        /// Unity's MovementType also has Clamped, and its Elastic eases back over the elasticity
        /// time; this stub has only these two, and Elastic jumps back.
        /// </summary>
        public enum MovementType { Unrestricted, Elastic }

        public RectTransform content;
        public RectTransform viewport;
        public bool horizontal = true, vertical = true;
        public MovementType movementType = MovementType.Elastic;
        /// <summary>
        /// Unity's ScrollRect keeps moving content by velocity after a drag when inertia is on; in
        /// this stub nothing moves by it, it is only cleared.
        /// </summary>
        public Vector2 velocity { get; set; }

        [NonSerialized] bool m_Dragging;
        [NonSerialized] Vector2 m_ContentStartPosition;

        float ViewHeight { get { var v = viewport != null ? viewport : GetComponent<RectTransform>(); return v.rect.height; } }
        float HiddenHeight
        {
            get
            {
                LayoutRebuilder.ForceRebuildLayoutImmediate(content);
                return content.rect.height - ViewHeight;
            }
        }

        public virtual void StopMovement() { velocity = Vector2.zero; }

        protected virtual void SetContentAnchoredPosition(Vector2 position)
        {
            if (!horizontal) position.x = content.anchoredPosition.x;
            if (!vertical) position.y = content.anchoredPosition.y;
            if (position.x == content.anchoredPosition.x && position.y == content.anchoredPosition.y) return;
            content.anchoredPosition = position;
        }

        public virtual void OnInitializePotentialDrag(PointerEventData eventData) { velocity = Vector2.zero; }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || !IsActive() || content == null) return;
            LayoutRebuilder.ForceRebuildLayoutImmediate(content);
            m_ContentStartPosition = content.anchoredPosition;
            m_Dragging = true;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!m_Dragging || eventData.button != PointerEventData.InputButton.Left || !IsActive() || content == null) return;
            // Unity converts both pointer positions into the viewport's local space and damps
            // Elastic movement past the bounds; this stub adds the raw screen delta.
            SetContentAnchoredPosition(m_ContentStartPosition + (eventData.position - eventData.pressPosition));
        }

        public virtual void OnEndDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            m_Dragging = false;
        }

        // Not dragging: content goes back inside its bounds right away.
        protected virtual void LateUpdate()
        {
            if (m_Dragging || content == null || movementType == MovementType.Unrestricted) return;
            float y = content.anchoredPosition.y, max = Math.Max(0, HiddenHeight);
            // Only y is clamped, to 0 through the hidden height; Unity's ScrollRect also keeps x
            // inside the bounds.
            if (y < 0 || y > max) { StopMovement(); SetContentAnchoredPosition(new Vector2(content.anchoredPosition.x, Mathf.Clamp(y, 0, max))); }
        }
    }
}
