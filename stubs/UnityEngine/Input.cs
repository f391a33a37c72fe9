// Stand-in for UnityEngine.Input: keys, touches, mouse and tilt, set by the host from what the player types (Unity is absent).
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
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    /// <summary>
    /// Only these keys exist here; their numbers match Unity's KeyCode.
    /// </summary>
    public enum KeyCode
    {
        C = 99,
        E = 101,
        Q = 113,
        F1 = 282,
        F5 = 286,
        F8 = 289,
        Mouse0 = 323
    }

    public static class Input
    {
        private static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();
        private static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        private static readonly List<Touch> touchList = new List<Touch>();

        public static Vector3 acceleration = new Vector3(0f, 0f, -1f);
        public static Vector3 mousePosition;

        internal static void Reset()
        {
            held.Clear();
            pressed.Clear();
            released.Clear();
            axes.Clear();
            touchList.Clear();
            acceleration = new Vector3(0f, 0f, -1f);
            mousePosition = Vector3.zero;
        }

        // The host's side: a key or button goes down or up before the next frame.
        internal static void SetKey(KeyCode key, bool down)
        {
            if (down && held.Add(key))
                pressed.Add(key);
            else if (!down && held.Remove(key))
                released.Add(key);
        }

        internal static void SetAxis(string axis, float value)
        {
            axes[axis] = value;
        }

        // A touch that begins, moves or ends this frame; a touch held still stays Stationary afterwards.
        internal static void SetTouch(int fingerId, Vector2 position, TouchPhase phase)
        {
            int i = touchList.FindIndex(t => t.fingerId == fingerId);
            Touch touch = new Touch { fingerId = fingerId, position = position, phase = phase };
            if (i >= 0)
            {
                touch.deltaPosition = position - touchList[i].position;
                touchList[i] = touch;
            }
            else
                touchList.Add(touch);
            mousePosition = position;
            SetKey(KeyCode.Mouse0, phase != TouchPhase.Ended && phase != TouchPhase.Canceled);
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

        public static Touch[] touches
        {
            get { return touchList.ToArray(); }
        }

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return pressed.Contains(key);
        }

        public static bool anyKeyDown
        {
            get { return pressed.Count > 0; }
        }

        /// <summary>
        /// Only button 0 can be held here; Unity also reports buttons 1 and 2.
        /// </summary>
        public static bool GetMouseButton(int button)
        {
            return button == 0 && held.Contains(KeyCode.Mouse0);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && pressed.Contains(KeyCode.Mouse0);
        }

        /// <summary>
        /// An unset axis reads 0 here; Unity throws ArgumentException for an axis name missing from
        /// its input settings.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            float v;
            return axes.TryGetValue(axisName, out v) ? v : 0f;
        }

        /// <summary>
        /// Keys pressed or released this frame stay reported here; Unity resets all buttons for one
        /// frame.
        /// </summary>
        public static void ResetInputAxes()
        {
            axes.Clear();
            held.Clear();
        }
    }
}
