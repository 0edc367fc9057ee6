// Stand-in for Unity's ScrollRect: a left drag moves its content along the enabled axes (no inertia,
// no elastic snap-back).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public class ScrollRect : UIBehaviour, IDragHandler
    {
        public enum MovementType
        {
            Unrestricted,
            Elastic,
            Clamped
        }

        private RectTransform m_Content;
        private bool m_Horizontal = true;
        private bool m_Vertical = true;
        private MovementType m_MovementType = MovementType.Elastic;
        private Scrollbar m_HorizontalScrollbar;

        public RectTransform content
        {
            get { return m_Content; }
            set { m_Content = value; }
        }

        public bool horizontal
        {
            get { return m_Horizontal; }
            set { m_Horizontal = value; }
        }

        public bool vertical
        {
            get { return m_Vertical; }
            set { m_Vertical = value; }
        }

        public MovementType movementType
        {
            get { return m_MovementType; }
            set { m_MovementType = value; }
        }

        public Scrollbar horizontalScrollbar
        {
            get { return m_HorizontalScrollbar; }
            set { m_HorizontalScrollbar = value; }
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left || m_Content == null || !IsActive())
            {
                return;
            }
            Vector2 delta = eventData.delta;
            // Adds the raw pointer delta and ignores movementType and horizontalScrollbar, whereas
            // Unity's ScrollRect limits the move by movementType (clamped or elastic) and keeps
            // its scrollbars in step.
            m_Content.anchoredPosition += new Vector2(m_Horizontal ? delta.x : 0f, m_Vertical ? delta.y : 0f);
        }
    }
}
