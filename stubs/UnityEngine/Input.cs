// Stand-in for Unity's Input: touches, mouse and keys as the host feeds them (PlayerLoop.Touch/Mouse/Key).
// "Down" and "Up" states last for the frame that follows the feed; touch phases move from Began to Stationary
// or Moved, and an Ended touch is gone after its frame. A touch of finger 0 also moves mouse button 0.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public enum KeyCode
    {
        None = 0,
        Return = 13,
        C = 99,
        K = 107,
        V = 118,
        Mouse0 = 323
    }

    public static class Input
    {
        static readonly List<Touch> touchList = new List<Touch>();
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();
        static Vector3 mouse;

        public static int touchCount
        {
            get { return touchList.Count; }
        }

        public static Touch[] touches
        {
            get { return touchList.ToArray(); }
        }

        public static Touch GetTouch(int index)
        {
            return touchList[index];
        }

        public static Vector3 mousePosition
        {
            get { return mouse; }
        }

        public static bool GetMouseButton(int button)
        {
            return held.Contains(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return pressed.Contains(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return released.Contains(KeyCode.Mouse0 + button);
        }

        /// <summary>
        /// This is always zero in this stub, whereas Unity reports how far the mouse wheel moved
        /// this frame.
        /// </summary>
        public static Vector2 mouseScrollDelta
        {
            get { return Vector2.zero; }
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return pressed.Contains(key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return released.Contains(key);
        }

        // ---- fed by the host through PlayerLoop ----

        internal static void SetKey(KeyCode key, bool down)
        {
            if (down && held.Add(key))
            {
                pressed.Add(key);
            }
            else if (!down && held.Remove(key))
            {
                released.Add(key);
            }
        }

        internal static void SetMouse(int button, Vector2 position, bool? down)
        {
            mouse = new Vector3(position.x, position.y, 0f);
            if (down.HasValue)
            {
                SetKey(KeyCode.Mouse0 + button, down.Value);
            }
        }

        internal static void SetTouch(int finger, Vector2 position, TouchPhase phase)
        {
            int i = touchList.FindIndex(t => t.fingerId == finger);
            // A new touch always starts with tapCount 1 here and nothing raises it, whereas Unity
            // counts quick repeated taps.
            Touch touch = i >= 0 ? touchList[i] : new Touch { fingerId = finger, position = position, tapCount = 1 };
            touch.deltaPosition = phase == TouchPhase.Began ? Vector2.zero : touch.deltaPosition + (position - touch.position);
            touch.position = position;
            touch.deltaTime = Time.deltaTime;
            touch.phase = phase == TouchPhase.Moved && touch.phase == TouchPhase.Began ? TouchPhase.Began : phase;
            if (i >= 0)
            {
                touchList[i] = touch;
            }
            else
            {
                touchList.Add(touch);
            }
            if (finger == 0)
            {
                bool? down = phase == TouchPhase.Began ? true : phase == TouchPhase.Ended || phase == TouchPhase.Canceled ? false : (bool?)null;
                SetMouse(0, position, down);
            }
        }

        internal static void EndFrame()
        {
            pressed.Clear();
            released.Clear();
            touchList.RemoveAll(t => t.phase == TouchPhase.Ended || t.phase == TouchPhase.Canceled);
            for (int i = 0; i < touchList.Count; i++)
            {
                Touch t = touchList[i];
                t.phase = TouchPhase.Stationary;
                t.deltaPosition = Vector2.zero;
                touchList[i] = t;
            }
        }
    }
}
