// Stand-in for the Unity engine (UnityEngine): Input, set by the host for the next frame.
using System.Collections.Generic;

namespace UnityEngine {
    public enum KeyCode {
        None = 0,
        Escape = 27,
        Space = 32
    }

    public enum TouchPhase {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public struct Touch {
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input {
        static readonly bool[] held = new bool[3];
        static readonly bool[] pressed = new bool[3];
        static readonly bool[] released = new bool[3];
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static Touch[] touches = new Touch[0];

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButton(int button) {
            return held[button];
        }

        public static bool GetMouseButtonDown(int button) {
            return pressed[button];
        }

        public static bool GetMouseButtonUp(int button) {
            return released[button];
        }

        public static bool GetKeyDown(KeyCode key) {
            return keysDown.Contains(key);
        }

        public static int touchCount {
            get { return touches.Length; }
        }

        public static Touch GetTouch(int index) {
            return touches[index];
        }

        /// <summary>Host side: where the pointer is from now on.</summary>
        public static void SetPointer(Vector3 position) {
            mousePosition = position;
        }

        /// <summary>Host side: press or release a mouse button; the edge is seen during the next frame.</summary>
        public static void SetMouseButton(int button, bool down) {
            if (held[button] == down) return;
            held[button] = down;
            if (down) pressed[button] = true; else released[button] = true;
        }

        /// <summary>Host side: a key pressed during the next frame.</summary>
        public static void PressKey(KeyCode key) {
            keysDown.Add(key);
        }

        /// <summary>Host side: the touches of the next frame.</summary>
        public static void SetTouches(params Touch[] current) {
            touches = current;
        }

        internal static void EndFrame() {
            for (int i = 0; i < pressed.Length; i++) {
                pressed[i] = released[i] = false;
            }
            keysDown.Clear();
        }

        internal static void Reset() {
            EndFrame();
            for (int i = 0; i < held.Length; i++) held[i] = false;
            touches = new Touch[0];
            mousePosition = Vector3.zero;
        }
    }
}
