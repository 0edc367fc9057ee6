// Stand-in for Unity's layout groups (LayoutGroup, HorizontalOrVerticalLayoutGroup, VerticalLayoutGroup,
// GridLayoutGroup): each frame (LateUpdate, as Unity's layout pass before drawing) and on
// LayoutRebuilder.ForceRebuildLayoutImmediate they place their active children from the top-left corner:
// a vertical group stacks them with spacing (as wide as the group when childControlWidth), a grid
// fills rows of cellSize cells. Children keep their own heights; text is not measured.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class LayoutGroup : UIBehaviour
    {
        protected RectTransform rectTransform
        {
            get { return transform as RectTransform; }
        }

        protected List<RectTransform> ActiveChildren()
        {
            List<RectTransform> children = new List<RectTransform>();
            for (int i = 0; i < transform.childCount; i++)
            {
                RectTransform child = transform.GetChild(i) as RectTransform;
                // Unity also leaves out children whose LayoutElement sets ignoreLayout, and tests
                // activeInHierarchy. Here every RectTransform child with activeSelf set is placed.
                if (child != null && child.gameObject.activeSelf)
                {
                    children.Add(child);
                }
            }
            return children;
        }

        internal abstract void SetLayout();

        protected virtual void LateUpdate()
        {
            SetLayout();
        }
    }

    public abstract class HorizontalOrVerticalLayoutGroup : LayoutGroup
    {
        private float m_Spacing;
        private bool m_ChildControlWidth = true;

        public float spacing
        {
            get { return m_Spacing; }
            set { m_Spacing = value; }
        }

        public bool childControlWidth
        {
            get { return m_ChildControlWidth; }
            set { m_ChildControlWidth = value; }
        }
    }

    public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
    {
        internal override void SetLayout()
        {
            // No padding, childAlignment or childForceExpand is applied here, while Unity's
            // vertical group uses all of them when it places and sizes children.
            float width = rectTransform.rect.width;
            float y = 0f;
            foreach (RectTransform child in ActiveChildren())
            {
                float childWidth = childControlWidth ? width : child.rect.width;
                float childHeight = child.rect.height;
                child.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, 0f, childWidth);
                child.SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, y, childHeight);
                y += childHeight + spacing;
            }
        }
    }

    public class GridLayoutGroup : LayoutGroup
    {
        private Vector2 m_CellSize = new Vector2(100f, 100f);
        private Vector2 m_Spacing = Vector2.zero;

        public Vector2 cellSize
        {
            get { return m_CellSize; }
            set { m_CellSize = value; }
        }

        public Vector2 spacing
        {
            get { return m_Spacing; }
            set { m_Spacing = value; }
        }

        internal override void SetLayout()
        {
            float stepX = m_CellSize.x + m_Spacing.x;
            // The column count always comes from the width, as with Unity's Flexible constraint.
            // Unity can also fix the column or row count, and it subtracts padding first.
            int columns = stepX <= 0f ? 1 : Mathf.Max(1, Mathf.FloorToInt((rectTransform.rect.width + m_Spacing.x) / stepX));
            List<RectTransform> children = ActiveChildren();
            for (int i = 0; i < children.Count; i++)
            {
                int column = i % columns;
                int row = i / columns;
                children[i].SetInsetAndSizeFromParentEdge(RectTransform.Edge.Left, column * stepX, m_CellSize.x);
                children[i].SetInsetAndSizeFromParentEdge(RectTransform.Edge.Top, row * (m_CellSize.y + m_Spacing.y), m_CellSize.y);
            }
        }
    }

    // Stand-in for Unity's LayoutRebuilder: lays out the groups under a RectTransform at once, innermost first.
    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        {
            if (layoutRoot == null)
            {
                return;
            }
            LayoutGroup[] groups = layoutRoot.GetComponentsInChildren<LayoutGroup>();
            for (int i = groups.Length - 1; i >= 0; i--)
            {
                groups[i].SetLayout();
            }
        }
    }
}
