// Stand-in for EasyTouch (HedgehogTeam): turns the fingers (UnityEngine.Input touches, or the left mouse button
// when there are none) into gesture events, once a frame, from a hidden object created when the first handler
// is added. One finger: touch start, touch down (each frame while held), touch up; moving it past a small
// distance starts a drag when it went down on an object with a collider, a swipe otherwise. Two fingers: pinch.
// While UI compatibility is on (the default), a finger that goes down over a UI element makes no gestures.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace HedgehogTeam.EasyTouch
{
    public class EasyTouch : MonoBehaviour
    {
        public delegate void GestureHandler(Gesture gesture);

        private const float MoveTolerance = 10f;

        private static GestureHandler _touchStart;
        private static GestureHandler _touchDown;
        private static GestureHandler _touchUp;
        private static GestureHandler _swipeStart;
        private static GestureHandler _swipe;
        private static GestureHandler _swipeEnd;
        private static GestureHandler _drag;
        private static GestureHandler _dragEnd;
        private static GestureHandler _pinch;

        private static EasyTouch _instance;
        private static bool _uiCompatibility = true;
        private static int _touchCount;

        private enum State
        {
            None,
            Ignored,
            Down,
            Swipe,
            Drag,
            Pinch,
        }

        private State _state;
        private float _startTime;
        private Vector2 _startPosition;
        private Vector2 _lastPosition;
        private float _lastPinchDistance;
        private GameObject _picked;

        public static event GestureHandler On_TouchStart { add { Ensure(); _touchStart += value; } remove { _touchStart -= value; } }
        public static event GestureHandler On_TouchDown { add { Ensure(); _touchDown += value; } remove { _touchDown -= value; } }
        public static event GestureHandler On_TouchUp { add { Ensure(); _touchUp += value; } remove { _touchUp -= value; } }
        public static event GestureHandler On_SwipeStart { add { Ensure(); _swipeStart += value; } remove { _swipeStart -= value; } }
        public static event GestureHandler On_Swipe { add { Ensure(); _swipe += value; } remove { _swipe -= value; } }
        public static event GestureHandler On_SwipeEnd { add { Ensure(); _swipeEnd += value; } remove { _swipeEnd -= value; } }
        public static event GestureHandler On_Drag { add { Ensure(); _drag += value; } remove { _drag -= value; } }
        public static event GestureHandler On_DragEnd { add { Ensure(); _dragEnd += value; } remove { _dragEnd -= value; } }
        public static event GestureHandler On_Pinch { add { Ensure(); _pinch += value; } remove { _pinch -= value; } }

        public static int GetTouchCount()
        {
            return _touchCount;
        }

        public static void SetUICompatibily(bool value)
        {
            Ensure();
            _uiCompatibility = value;
        }

        internal static GameObject Pick(Vector2 screenPosition)
        {
            Camera cam = Camera.main;
            RaycastHit hit;
            if (cam != null && Physics.Raycast(cam.ScreenPointToRay(screenPosition), out hit))
            {
                return hit.collider.gameObject;
            }
            return null;
        }

        private static void Ensure()
        {
            if (_instance == null)
            {
                GameObject go = new GameObject("EasyTouch");
                DontDestroyOnLoad(go);
                _instance = go.AddComponent<EasyTouch>();
            }
        }

        private void Update()
        {
            List<Vector2> fingers = new List<Vector2>();
            bool began = false;
            if (Input.touchCount > 0)
            {
                for (int i = 0; i < Input.touchCount; i++)
                {
                    Touch t = Input.GetTouch(i);
                    if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled)
                    {
                        fingers.Add(t.position);
                        began |= t.phase == TouchPhase.Began;
                    }
                }
            }
            else if (Input.GetMouseButton(0))
            {
                // The mouse gives at most one finger, so no pinch can be made with it. EasyTouch
                // can simulate a second finger from a held key.
                fingers.Add(Input.mousePosition);
                began = Input.GetMouseButtonDown(0);
            }
            _touchCount = fingers.Count;

            if (fingers.Count == 0)
            {
                if (_state != State.None)
                {
                    End();
                }
                return;
            }
            if (_state == State.None || (began && fingers.Count == 1))
            {
                Begin(fingers[0]);
            }
            if (_state == State.Ignored)
            {
                return;
            }
            if (fingers.Count >= 2)
            {
                UpdatePinch(fingers[0], fingers[1]);
            }
            else if (_state != State.Pinch)
            {
                UpdateOneFinger(fingers[0]);
            }
        }

        private void Begin(Vector2 position)
        {
            _startTime = Time.realtimeSinceStartup;
            _startPosition = position;
            _lastPosition = position;
            if (_uiCompatibility && OverUI(position))
            {
                _state = State.Ignored;
                return;
            }
            _state = State.Down;
            _picked = Pick(position);
            Raise(_touchStart, position, Vector2.zero, 0f);
        }

        private void UpdateOneFinger(Vector2 position)
        {
            Vector2 delta = position - _lastPosition;
            _lastPosition = position;
            Raise(_touchDown, position, delta, 0f);
            if (_state == State.Down && (position - _startPosition).magnitude > MoveTolerance)
            {
                _state = _picked != null ? State.Drag : State.Swipe;
                if (_state == State.Swipe)
                {
                    Raise(_swipeStart, position, delta, 0f);
                }
            }
            if (_state == State.Swipe && delta != Vector2.zero)
            {
                Raise(_swipe, position, delta, 0f);
            }
            else if (_state == State.Drag && delta != Vector2.zero)
            {
                Raise(_drag, position, delta, 0f);
            }
        }

        private void UpdatePinch(Vector2 a, Vector2 b)
        {
            float distance = (a - b).magnitude;
            if (_state != State.Pinch)
            {
                EndMove(a);
                _state = State.Pinch;
                _lastPinchDistance = distance;
                return;
            }
            float deltaPinch = distance - _lastPinchDistance;
            _lastPinchDistance = distance;
            if (deltaPinch != 0f)
            {
                Raise(_pinch, (a + b) * 0.5f, Vector2.zero, deltaPinch);
            }
        }

        private void End()
        {
            if (_state != State.Ignored)
            {
                EndMove(_lastPosition);
                Raise(_touchUp, _lastPosition, Vector2.zero, 0f);
            }
            _state = State.None;
            _picked = null;
        }

        private void EndMove(Vector2 position)
        {
            if (_state == State.Swipe)
            {
                Raise(_swipeEnd, position, Vector2.zero, 0f);
            }
            else if (_state == State.Drag)
            {
                Raise(_dragEnd, position, Vector2.zero, 0f);
            }
        }

        private void Raise(GestureHandler handler, Vector2 position, Vector2 delta, float deltaPinch)
        {
            if (handler == null)
            {
                return;
            }
            Gesture g = new Gesture();
            g.touchCount = _touchCount;
            g.startPosition = _startPosition;
            g.position = position;
            g.deltaPosition = delta;
            g.swipeVector = position - _startPosition;
            g.deltaPinch = deltaPinch;
            g.actionTime = Time.realtimeSinceStartup - _startTime;
            g.pickedObject = _picked;
            handler(g);
        }

        private static bool OverUI(Vector2 position)
        {
            EventSystem es = EventSystem.current;
            if (es == null)
            {
                return false;
            }
            PointerEventData data = new PointerEventData(es);
            data.position = position;
            List<RaycastResult> hits = new List<RaycastResult>();
            es.RaycastAll(data, hits);
            for (int i = 0; i < hits.Count; i++)
            {
                if (hits[i].module is GraphicRaycaster)
                {
                    return true;
                }
            }
            return false;
        }
    }
}
