// Stand-in for Unity's Scrollbar: a left-to-right bar whose value (0..1) follows a drag along its width.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Scrollbar : Selectable, IBeginDragHandler, IDragHandler
    {
        private float m_Value;
        [System.NonSerialized]
        private float m_DragStartValue;

        public float value
        {
            get { return m_Value; }
            set { m_Value = Mathf.Clamp01(value); }
        }

        public virtual void OnBeginDrag(PointerEventData eventData)
        {
            m_DragStartValue = m_Value;
        }

        public virtual void OnDrag(PointerEventData eventData)
        {
            RectTransform rt = transform as RectTransform;
            float width = rt == null ? 0f : rt.rect.width;
            // Unity's Scrollbar also refuses a drag when it is not interactable, but this stub
            // checks only the button and the width.
            if (eventData.button != PointerEventData.InputButton.Left || width <= 0f)
            {
                return;
            }
            value = m_DragStartValue + (eventData.position.x - eventData.pressPosition.x) / width;
        }
    }
}
