/*
 * Represents one camera rectangle in the match editor as a UI object taken from
 * EditorChipResourceMgr. It is tracked in grid coordinates by a corner with smaller x and larger y
 * (left_pos), the opposite corner (right_pos), a center, and a size in cells. Each constructor
 * caches the child images and handles, sizes and places the rectangle, then wires drag and
 * pointer-down events on the left, right and center handles. Drags move one of the three points,
 * and UpdateCamera recomputes the other points along with the on-screen size and position.
 * Selection, deletion and index order go through CameraMgr, which sorts instances via CompareTo.
 */
using System;
using System.Collections.Generic;
using IxneLix.Common.Config;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace MatchGame.MatchEditor
{
    public class CameraInfo : IComparable
    {
        public GameObject cameraObj;
        /// <summary>
        /// -1 until CameraMgr assigns the camera's position in its list.
        /// </summary>
        private int _camIndex = -1;
        public Vector2 center_pos;
        /// <summary>
        /// Width and height in grid cells, as set by SetSize; FillCoordData derives the corners
        /// from it.
        /// </summary>
        private Vector2 m_size;

        public Vector2 left_pos;
        /// <summary>
        /// Collects the triggers created in InitEvent, with one add per entry a trigger receives.
        /// </summary>
        private List<EventTrigger> m_events = new List<EventTrigger>();
        public Vector2 right_pos;
        public RectTransform _rectTransform;
        private RectTransform leftcontroller;
        private RectTransform rightcontroller;
        private RectTransform centercontroller;
        private Text cameraIndexInfo;
        
        
        
        private Image arear;
        private Image leftctro;
        private Image rightctro;

        private Image center;

        private Vector2 _startPos;


        /// <summary>
        /// True while selected; OnDrag ignores drags when false, and OnMouseDown chooses between
        /// select and delete by this flag.
        /// </summary>
        private bool activated;

        /// <summary>
        /// Builds a camera of the default size init_cameraSize centered on grid cell (x, y). If no
        /// camera object is available, it logs an error and returns with the fields unset.
        /// </summary>
        public CameraInfo(int x, int y)
        {
            cameraObj = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorCamera();
            if (cameraObj == null)
            {
                Debug.LogError("not find camera res");
                return;
            }
            cameraObj.SetActive(true);

            _rectTransform = cameraObj.GetComponent<RectTransform>();
            cameraIndexInfo = _rectTransform.Find("center/Text").GetComponent<Text>() ;
            arear = _rectTransform.Find("area").GetComponent<Image>();
            leftctro = _rectTransform.Find("left").GetComponent<Image>();
            rightctro = _rectTransform.Find("right").GetComponent<Image>();

            center = _rectTransform.Find("center").GetComponent<Image>();
            leftcontroller = _rectTransform.Find("left").GetComponent<RectTransform>();
            rightcontroller = _rectTransform.Find("right").GetComponent<RectTransform>();
            centercontroller = _rectTransform.Find("center").GetComponent<RectTransform>();
            center_pos = new Vector2(x, y);
            Vector2 camera_size = SingletonBase<DisplayResolution.GameViewUtils>.GetInstance().init_cameraSize;
            Vector2 realpos = IxneLix.Common.Utility.MonoBehaviourSingle<EditorGridSet>.GetInstance().GetRealPosInPanel(center_pos.x, center_pos.y);

            SetSize((int) camera_size.x, (int) camera_size.y);
            SetCenter(realpos);
            // Each corner lies half of (size minus one cell) from the center: a 9x7 camera at
            // center (4,3) gives right_pos (8,0) and left_pos (0,6).
            right_pos.x = center_pos.x + (camera_size.x - 1) / 2;
            right_pos.y = center_pos.y - (camera_size.y - 1) / 2;
            left_pos.x = center_pos.x - (camera_size.x - 1) / 2;
            left_pos.y = center_pos.y + (camera_size.y - 1) / 2;

            InitEvent();
        }

        /// <summary>
        /// Rebuilds a camera from two corners; the center is their midpoint, and the size counts
        /// cells inclusively.
        /// </summary>
        public CameraInfo(Vector2 p_leftpos, Vector2 p_rightpos)
        {
            cameraObj = SingletonBase<EditorChipResourceMgr>.GetInstance().GetEditorCamera();
            if (cameraObj == null)
            {
                Debug.LogError("not find camera res");
                return;
            }
            cameraObj.SetActive(true);

            _rectTransform = cameraObj.GetComponent<RectTransform>();
            cameraIndexInfo = _rectTransform.Find("center/Text").GetComponent<Text>();
            arear = _rectTransform.Find("area").GetComponent<Image>();
            leftctro = _rectTransform.Find("left").GetComponent<Image>();
            rightctro =_rectTransform.Find("right").GetComponent<Image>();

            center =_rectTransform.Find("center").GetComponent<Image>();
            leftcontroller =_rectTransform.Find("left").GetComponent<RectTransform>();
            rightcontroller =_rectTransform.Find("right").GetComponent<RectTransform>();
            centercontroller =_rectTransform.Find("center").GetComponent<RectTransform>();
            left_pos = p_leftpos;
            right_pos = p_rightpos;
            center_pos = (left_pos + right_pos) * 0.5f;
            Vector2 camera_size = right_pos - left_pos;
            Vector2 realposl = IxneLix.Common.Utility.MonoBehaviourSingle<EditorGridSet>.GetInstance().GetRealPosInPanel(center_pos.x, center_pos.y);
            // Adding 1 makes the span inclusive: corners (0,6) and (8,0) differ by (8,-6), giving
            // a 9x7 camera centered at (4,3).
            camera_size.x = Mathf.Abs (camera_size.x) + 1;
            camera_size.y =Mathf.Abs (camera_size.y) + 1;
            SetSize((int)camera_size.x, (int)camera_size.y);
            SetCenter(realposl);
            InitEvent();
        }

        public int CameraIndex
        {
            get { return _camIndex; }
            // Also writes the index to the center label, looking the label up again if it is not
            // cached.
            set
            {
               _camIndex = value;
               if (cameraIndexInfo == null)
               {
                   cameraIndexInfo = _rectTransform.Find("center/Text").GetComponent<Text>();
               }
               cameraIndexInfo.text = _camIndex.ToString();
            }
        }

        /// <summary>
        /// Orders cameras by CameraIndex, so sorting in CameraMgr keeps their relative order before
        /// the indices are renumbered.
        /// </summary>
        public int CompareTo(object obj)
        {
            CameraInfo camInto = obj as CameraInfo;         
            return CameraIndex.CompareTo(camInto.CameraIndex);
        }
      

        /// <summary>
        /// Only the selected camera lets its corner handles receive raycasts, and making it the
        /// last sibling draws it above the other cameras in the panel.
        /// </summary>
        public void OnSelect()
        {     
            activated = true;
            leftctro.raycastTarget = true;
            rightctro.raycastTarget = true;
            _rectTransform.SetAsLastSibling();
            SetColor(SingletonBase<DisplayResolution.GameViewUtils>.GetInstance().UI_Color.cameraSelect);
        }

        public void UnSelect()
        {
            activated = false;
            leftctro.raycastTarget =false;
            rightctro.raycastTarget = false;
            SetColor(SingletonBase<DisplayResolution.GameViewUtils>.GetInstance().UI_Color.cameraUnSelect);
        }

        public void SetColor(Color color)
        {
            arear.color = color;
            leftctro.color = color;
            rightctro.color = color;
            center.color = color;
        }

        public void SetCenter(Vector2 pos)
        {
            _rectTransform.anchoredPosition = pos ;
        }

        /// <summary>
        /// Gives each of the three handles a Drag entry tagged with which handle it is, plus a
        /// PointerDown entry routed to OnMouseDown. Each call adds another EventTrigger component
        /// to the handles.
        /// </summary>
        public void InitEvent()
        {
            EventTrigger lefttrigger = leftcontroller.gameObject.AddComponent<EventTrigger>();
            lefttrigger.triggers = new List<EventTrigger.Entry>();
            EventTrigger.Entry entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.Drag;
            entry.callback.AddListener((evt) => OnDrag(evt, eCameraController.left));
            lefttrigger.triggers.Add(entry);
            m_events.Add(lefttrigger);

            entry = new EventTrigger.Entry();
            entry.eventID = EventTriggerType.PointerDown;
            entry.callback.AddListener(OnMouseDown);
            lefttrigger.triggers.Add(entry);
            m_events.Add(lefttrigger);

            EventTrigger righttrigger = rightcontroller.gameObject.AddComponent<EventTrigger> ();
            righttrigger.triggers = new List<EventTrigger.Entry> ();
            entry = new EventTrigger.Entry ();
            entry.eventID = EventTriggerType.Drag;
            entry.callback.AddListener((evt) => OnDrag(evt, eCameraController.right));
            righttrigger.triggers.Add(entry);
            m_events.Add (righttrigger);

            entry = new EventTrigger.Entry ();
            entry.eventID = EventTriggerType.PointerDown;
            entry.callback.AddListener(OnMouseDown);
            righttrigger.triggers.Add(entry);
            m_events.Add (righttrigger);

            EventTrigger centertrigger = centercontroller.gameObject.AddComponent<EventTrigger> ();
            centertrigger.triggers = new List<EventTrigger.Entry> ();
            entry = new EventTrigger.Entry ();
            entry.eventID = EventTriggerType.Drag;
            entry.callback.AddListener((evt) => OnDrag(evt, eCameraController.center));
            centertrigger.triggers.Add(entry);
            m_events.Add (centertrigger);

            entry = new EventTrigger.Entry ();
            entry.eventID = EventTriggerType.PointerDown;
            entry.callback.AddListener(OnMouseDown);
            centertrigger.triggers.Add(entry);
            m_events.Add (centertrigger);
        }
       /// <summary>
       /// Converts the pointer position to a panel coordinate and stores it in the point belonging
       /// to the dragged handle. An unchanged position returns early, so the rectangle is not
       /// rebuilt on every drag event.
       /// </summary>
       public void OnDrag(BaseEventData eve, eCameraController controllerType)
        {
            if (!activated)
            {
                return;
            }
            PointerEventData pointerData = eve as PointerEventData;
            var realpos = IxneLix.Common.Utility.MonoBehaviourSingle<EditorGridSet>.GetInstance().GetPosInPanel(pointerData.position);
             if (controllerType == eCameraController.left)
            {
                if (left_pos == realpos)
                {
                    return;
                }
                left_pos = realpos;
            }
             else if (controllerType == eCameraController.right)
            {
                if (right_pos == realpos)
                {
                    return;
                }

                right_pos = realpos;
            }
            else if (controllerType == eCameraController.center)
            {
                if (center_pos == realpos)
                {
                    return;
                }
                center_pos = realpos;
            }
            UpdateCamera(controllerType);
        }

        public void UpdateCamera(eCameraController controllerType)
        {
            // Moving a corner keeps the opposite corner fixed and recomputes the center and size
            // from both corners.
            if (controllerType == eCameraController.left || controllerType == eCameraController.right)
            {
                center_pos = (right_pos + left_pos)*0.5f;
                Vector2 realposl = IxneLix.Common.Utility.MonoBehaviourSingle<EditorGridSet>.GetInstance().GetRealPosInPanel(center_pos.x, center_pos.y);
                Vector2 camera_size = right_pos - left_pos;
                camera_size.x = Mathf.Abs(camera_size.x) + 1;
                camera_size.y = Mathf.Abs(camera_size.y) + 1;
                SetSize((int) camera_size.x, (int) camera_size.y);
                SetCenter(realposl);
            }
            else if (controllerType == eCameraController.center)
            {
                // Moving the center keeps the size. Corners are derived from the new center, then
                // the center is shifted by the fractional part of left_pos so the corners land on
                // whole cells. For width 4 and center x 5, left x is 3.5, so the center becomes
                // 5.5 and left x becomes 4.
                FillCoordData(center_pos,m_size);
                float xoffset = left_pos.x - Mathf.Floor(left_pos.x);
                float yoffset = left_pos.y - Mathf.Floor(left_pos.y);
                center_pos +=new  Vector2 (xoffset, yoffset);
                FillCoordData(center_pos, m_size);
                var realpos = IxneLix.Common.Utility.MonoBehaviourSingle<EditorGridSet>.GetInstance().GetRealPosInPanel(center_pos.x, center_pos.y);
                _rectTransform.anchoredPosition = realpos;
            }

            
        }

        /// <summary>
        /// Pixel size is the cell count times _EditorGridSize; for example, 9 cells at grid size 40
        /// give a width of 360. The cell counts themselves are kept in m_size.
        /// </summary>
        public void SetSize(int width, int height)
        {
            int usefulwidth = width * SingletonBase<DisplayResolution.GameViewUtils>.GetInstance()._EditorGridSize;
            int usefulheight = height * SingletonBase<DisplayResolution.GameViewUtils>.GetInstance()._EditorGridSize;
            _rectTransform.sizeDelta = new Vector2(usefulwidth, usefulheight);
            m_size.x = width;
            m_size.y = height;
        }

        /// <summary>
        /// Reacts only while the active brush is the camera type: a left click selects an
        /// unselected camera, and a right click deletes the selected one, both through CameraMgr.
        /// </summary>
        void OnMouseDown(BaseEventData evt)
        {
            PointerEventData pointerData = evt as PointerEventData;
            if (EditorBrush.Current == null || EditorBrush.Current.BrushType != EChipType.CT_Camera)
            {
                return;
            }
            
            if (pointerData.button == PointerEventData.InputButton.Left && !activated)  //左键选中
            {
                SingletonBase<CameraMgr>.GetInstance().SelectCamera(this);
            }
            else if (pointerData.button == PointerEventData.InputButton.Right && activated) //右键删除
            {
                SingletonBase<CameraMgr>.GetInstance().DeleteCamera(this);
            }
        }

        /// <summary>
        /// Works from the center_pos and m_size fields. left_pos gets the smaller x and larger y,
        /// and right_pos gets the opposite.
        /// </summary>
        private void FillCoordData(Vector2 centerpos , Vector2 size)
        {
            right_pos.x = center_pos.x + (m_size.x - 1)*0.5f;
            right_pos.y = center_pos.y - (m_size.y - 1)*0.5f;
            left_pos.x = center_pos.x - (m_size.x - 1)*0.5f;
            left_pos.y = center_pos.y + (m_size.y - 1)*0.5f;
        }

        /// <summary>
        /// Takes the min and max per axis, so the bounding box holds whichever way the corners were
        /// dragged. The int casts truncate fractional coordinates. Always returns true.
        /// </summary>
        public bool GetCameraData(PBCameraInfo p_infor)
        {
            p_infor.pos_max.x = (int) Mathf.Max(right_pos.x, left_pos.x);
            p_infor.pos_max.y = (int) Mathf.Max(left_pos.y, right_pos.y);
            p_infor.pos_min.x = (int) Mathf.Min(left_pos.x, right_pos.x);
            p_infor.pos_min.y = (int) Mathf.Min(right_pos.y, left_pos.y);
            return true;
        }

        /// <summary>
        /// Unlike the other overload, this reads the bounds straight from the two corners, taking
        /// left_pos as the corner with smaller x and larger y.
        /// </summary>
        public bool GetCameraData(out int maxX ,out int maxY,out int minX,out int minY)
        {
            maxX =  (int) right_pos.x;
            maxY =  (int) left_pos.y;
            minX =  (int) left_pos.x;
            minY =  (int) right_pos.y;
            return true;
        }
    }
}
