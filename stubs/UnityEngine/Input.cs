// Stand-in for Unity's UnityEngine.Input: the host sets the pointer, buttons and keys (stub-only setters).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Input state for the current frame. The host calls SetMousePosition/SetMouseButton/SetKey between
    /// frames; a press or release is seen as Down/Up during the next Engine.Step only.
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
        private static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButton(int button) => _mouse[button] || _mouseDown[button];
        public static bool GetMouseButtonDown(int button) => _mouseDown[button];
        public static bool GetMouseButtonUp(int button) => _mouseUp[button];

        public static bool GetKey(KeyCode key) => _keys.Contains(key) || _keysDown.Contains(key);
        public static bool GetKeyDown(KeyCode key) => _keysDown.Contains(key);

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
            if (!pressed)
            {
                _keys.Remove(key);
                return;
            }
            if (_keys.Add(key)) _keysDownPending.Add(key);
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
        }

        internal static void Clear()
        {
            for (int i = 0; i < 3; i++)
                _mouse[i] = _mouseDown[i] = _mouseUp[i] = _mouseDownPending[i] = _mouseUpPending[i] = false;
            _keys.Clear();
            _keysDown.Clear();
            _keysDownPending.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }
}
