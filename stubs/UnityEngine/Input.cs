// Stand-in for Unity's UnityEngine.Input: the host sets pointer, buttons, keys and touches (stub-only setters).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Input state for the current frame. The host calls SetMousePosition/SetMouseButton/SetKey/SetTouches
    /// between frames; a press or release is seen as Down/Up during the next Engine.Step only.
    /// </summary>
    public static class Input
    {
        private static readonly bool[] _mouse = new bool[3];
        private static readonly bool[] _mouseDownPending = new bool[3];
        private static readonly bool[] _mouseUpPending = new bool[3];
        private static readonly bool[] _mouseDown = new bool[3];
        private static readonly bool[] _mouseUp = new bool[3];
        private static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _keysDownPending = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _keysUpPending = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _keysUp = new HashSet<KeyCode>();
        private static Touch[] _touches = new Touch[0];

        public static Vector3 mousePosition { get; private set; }
        public static bool multiTouchEnabled { get; set; } = true;
        public static bool touchSupported => true;
        public static int touchCount => _touches.Length;
        public static Touch[] touches => (Touch[])_touches.Clone();
        public static bool anyKey => _keys.Count > 0 || _mouse[0] || _mouse[1] || _mouse[2];
        public static bool anyKeyDown => _keysDown.Count > 0 || _mouseDown[0] || _mouseDown[1] || _mouseDown[2];

        public static Touch GetTouch(int index) => _touches[index];

        public static bool GetMouseButton(int button) => _mouse[button] || _mouseDown[button];
        public static bool GetMouseButtonDown(int button) => _mouseDown[button];
        public static bool GetMouseButtonUp(int button) => _mouseUp[button];

        public static bool GetKey(KeyCode key) => _keys.Contains(key) || _keysDown.Contains(key);
        public static bool GetKeyDown(KeyCode key) => _keysDown.Contains(key);
        public static bool GetKeyUp(KeyCode key) => _keysUp.Contains(key);

        // ==== Host setters (stub-only)

        public static void SetMousePosition(Vector3 position)
        {
            mousePosition = position;
        }

        public static void SetMouseButton(int button, bool pressed)
        {
            if (_mouse[button] == pressed) return;
            _mouse[button] = pressed;
            if (pressed) _mouseDownPending[button] = true;
            else _mouseUpPending[button] = true;
        }

        public static void SetKey(KeyCode key, bool pressed)
        {
            if (pressed ? !_keys.Add(key) : !_keys.Remove(key)) return;
            if (pressed) _keysDownPending.Add(key);
            else _keysUpPending.Add(key);
        }

        public static void SetTouches(params Touch[] touches)
        {
            _touches = touches ?? new Touch[0];
        }

        internal static void BeginFrame()
        {
            for (int i = 0; i < 3; i++)
            {
                _mouseDown[i] = _mouseDownPending[i];
                _mouseUp[i] = _mouseUpPending[i];
                _mouseDownPending[i] = _mouseUpPending[i] = false;
            }
            _keysDown.Clear();
            _keysDown.UnionWith(_keysDownPending);
            _keysDownPending.Clear();
            _keysUp.Clear();
            _keysUp.UnionWith(_keysUpPending);
            _keysUpPending.Clear();
        }

        internal static void Clear()
        {
            for (int i = 0; i < 3; i++)
                _mouse[i] = _mouseDown[i] = _mouseUp[i] = _mouseDownPending[i] = _mouseUpPending[i] = false;
            _keys.Clear();
            _keysDown.Clear();
            _keysUp.Clear();
            _keysDownPending.Clear();
            _keysUpPending.Clear();
            _touches = new Touch[0];
            mousePosition = Vector3.zero;
        }
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        Mouse0 = 323,
        Mouse1 = 324,
        Mouse2 = 325
    }
}
