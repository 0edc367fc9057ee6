// Stand-in for Unity's EventSystem with its standalone input module: each frame it reads the touches
// (or, without touches, the mouse buttons) from Input, finds the objects under each pointer with the
// enabled raycasters, and sends enter/exit, down/up/click, begin-drag/drag/end-drag and scroll to their
// handlers. It also keeps the selected object (the focused input field).
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class EventSystem : UIBehaviour
    {
        /// <summary>
        /// Unity reads this from EventSystem.pixelDragThreshold, which defaults to 10 and can be
        /// changed; here it is a fixed constant.
        /// </summary>
        private const float DragThreshold = 10f;

        [System.NonSerialized]
        private readonly Dictionary<int, PointerEventData> m_PointerData = new Dictionary<int, PointerEventData>();
        [System.NonSerialized]
        private GameObject m_CurrentSelected;

        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject
        {
            get { return m_CurrentSelected; }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            if (current == null)
            {
                current = this;
            }
        }

        protected override void OnDisable()
        {
            if (current == this)
            {
                current = null;
            }
            base.OnDisable();
        }

        // The previously selected object gets OnDeselect (an input field ends its edit).
        public void SetSelectedGameObject(GameObject selected)
        {
            if (selected == m_CurrentSelected)
            {
                return;
            }
            GameObject previous = m_CurrentSelected;
            m_CurrentSelected = selected;
            // Unity's SetSelectedGameObject also sends OnSelect to the new object; here only the
            // previous one is notified.
            ExecuteEvents.Execute(previous, new BaseEventData(this), ExecuteEvents.deselectHandler);
        }

        /// <summary>
        /// Unity also has an overload with no argument for the mouse; this stub requires the
        /// pointer id.
        /// </summary>
        public bool IsPointerOverGameObject(int pointerId)
        {
            PointerEventData data;
            return m_PointerData.TryGetValue(pointerId, out data) && data.pointerEnter != null;
        }

        // All hits under the pointer, topmost first: UI by canvas order and drawing order, then 3D by distance.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            foreach (BaseRaycaster module in BaseRaycaster.s_Raycasters.ToArray())
            {
                if (module != null && module.IsActive())
                {
                    module.Raycast(eventData, raycastResults);
                }
            }
            raycastResults.Sort(CompareResults);
        }

        private static int CompareResults(RaycastResult a, RaycastResult b)
        {
            // Any hit with a drawPath (UI) sorts ahead of every 3D hit, whatever the cameras.
            // Unity's comparer ranks hits by the raycasters' camera depth and their sorting
            // priorities first.
            if ((a.drawPath == null) != (b.drawPath == null))
            {
                return a.drawPath != null ? -1 : 1;
            }
            if (a.drawPath == null)
            {
                return a.distance.CompareTo(b.distance);
            }
            if (a.sortingOrder != b.sortingOrder)
            {
                return b.sortingOrder.CompareTo(a.sortingOrder);
            }
            int n = Mathf.Min(a.drawPath.Length, b.drawPath.Length);
            for (int i = 0; i < n; i++)
            {
                if (a.drawPath[i] != b.drawPath[i])
                {
                    return b.drawPath[i].CompareTo(a.drawPath[i]);
                }
            }
            return b.drawPath.Length.CompareTo(a.drawPath.Length);
        }

        protected virtual void Update()
        {
            if (current != this)
            {
                return;
            }
            if (Input.touchCount > 0)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    Touch touch = Input.GetTouch(i);
                    bool released = touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled;
                    ProcessPointer(touch.fingerId, touch.position, touch.phase == TouchPhase.Began, released,
                        PointerEventData.InputButton.Left, Vector2.zero);
                    if (released)
                    {
                        m_PointerData.Remove(touch.fingerId);
                    }
                }
                return;
            }
            Vector2 mouse = Input.mousePosition;
            for (int b = 0; b < 3; b++)
            {
                ProcessPointer(-1 - b, mouse, Input.GetMouseButtonDown(b), Input.GetMouseButtonUp(b),
                    (PointerEventData.InputButton)b, b == 0 ? Input.mouseScrollDelta : Vector2.zero);
            }
        }

        private void ProcessPointer(int id, Vector2 position, bool pressed, bool released,
            PointerEventData.InputButton button, Vector2 scroll)
        {
            PointerEventData data;
            if (!m_PointerData.TryGetValue(id, out data))
            {
                data = new PointerEventData(this);
                data.position = position;
                m_PointerData[id] = data;
            }
            data.delta = position - data.position;
            data.position = position;
            data.button = button;
            data.scrollDelta = scroll;

            List<RaycastResult> hits = new List<RaycastResult>();
            RaycastAll(data, hits);
            data.pointerCurrentRaycast = hits.Count > 0 ? hits[0] : new RaycastResult();
            GameObject over = data.pointerCurrentRaycast.gameObject;

            if (pressed)
            {
                Press(data, over);
            }
            if (released)
            {
                Release(data, over);
            }
            if (id >= 0 && released)
            {
                HandleEnterExit(data, null);
                return;
            }
            if (button == PointerEventData.InputButton.Left)
            {
                HandleEnterExit(data, over);
            }
            ProcessDrag(data);
            if (scroll.sqrMagnitude > 0f)
            {
                ExecuteEvents.ExecuteHierarchy(over, data, ExecuteEvents.scrollHandler);
            }
        }

        private void Press(PointerEventData data, GameObject over)
        {
            data.eligibleForClick = true;
            data.delta = Vector2.zero;
            data.dragging = false;
            data.pressPosition = data.position;
            data.pointerPressRaycast = data.pointerCurrentRaycast;

            // Unity's input module compares the selection with the ISelectHandler object under the
            // pointer; this stub looks up an IDeselectHandler instead.
            if (m_CurrentSelected != null && ExecuteEvents.GetEventHandler<IDeselectHandler>(over) != m_CurrentSelected)
            {
                SetSelectedGameObject(null);
            }

            GameObject pressed = ExecuteEvents.ExecuteHierarchy(over, data, ExecuteEvents.pointerDownHandler);
            if (pressed == null)
            {
                pressed = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            }
            data.pointerPress = pressed;
            data.rawPointerPress = over;
            // Unity also sends OnInitializePotentialDrag to this object on press; this stub has no
            // such event.
            data.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(over);
        }

        private void Release(PointerEventData data, GameObject over)
        {
            ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
            GameObject clickHandler = ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
            if (data.pointerPress != null && data.pointerPress == clickHandler && data.eligibleForClick)
            {
                ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerClickHandler);
            }
            // On release, Unity also sends OnDrop to the handler under the pointer when a drag was
            // in progress; this stub sends no drop event.
            if (data.pointerDrag != null && data.dragging)
            {
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.endDragHandler);
            }
            data.eligibleForClick = false;
            data.pointerPress = null;
            data.rawPointerPress = null;
            data.dragging = false;
            data.pointerDrag = null;
        }

        private void ProcessDrag(PointerEventData data)
        {
            if (data.pointerDrag == null || data.delta.sqrMagnitude <= 0f)
            {
                return;
            }
            if (!data.dragging && (data.pressPosition - data.position).sqrMagnitude >= DragThreshold * DragThreshold)
            {
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.beginDragHandler);
                data.dragging = true;
            }
            if (data.dragging)
            {
                if (data.pointerPress != data.pointerDrag)
                {
                    ExecuteEvents.Execute(data.pointerPress, data, ExecuteEvents.pointerUpHandler);
                    data.eligibleForClick = false;
                    data.pointerPress = null;
                    data.rawPointerPress = null;
                }
                ExecuteEvents.Execute(data.pointerDrag, data, ExecuteEvents.dragHandler);
            }
        }

        // Exit goes to the objects from the old one up to the common ancestor, enter from the new one up.
        private static void HandleEnterExit(PointerEventData data, GameObject newEnter)
        {
            if (newEnter == null || data.pointerEnter == null)
            {
                foreach (GameObject hovered in data.hovered.ToArray())
                {
                    ExecuteEvents.Execute(hovered, data, ExecuteEvents.pointerExitHandler);
                }
                data.hovered.Clear();
                if (newEnter == null)
                {
                    data.pointerEnter = null;
                    return;
                }
            }
            if (data.pointerEnter == newEnter)
            {
                return;
            }
            Transform common = CommonRoot(data.pointerEnter, newEnter);
            if (data.pointerEnter != null)
            {
                for (Transform t = data.pointerEnter.transform; t != null && t != common; t = t.parent)
                {
                    ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerExitHandler);
                    data.hovered.Remove(t.gameObject);
                }
            }
            data.pointerEnter = newEnter;
            for (Transform t = newEnter.transform; t != null && t != common; t = t.parent)
            {
                ExecuteEvents.Execute(t.gameObject, data, ExecuteEvents.pointerEnterHandler);
                data.hovered.Add(t.gameObject);
            }
        }

        private static Transform CommonRoot(GameObject a, GameObject b)
        {
            if (a == null || b == null)
            {
                return null;
            }
            for (Transform ta = a.transform; ta != null; ta = ta.parent)
            {
                for (Transform tb = b.transform; tb != null; tb = tb.parent)
                {
                    if (ta == tb)
                    {
                        return ta;
                    }
                }
            }
            return null;
        }
    }
}
