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
        private static readonly bool[] _mouseDown = new bool[3];
        private static readonly HashSet<KeyCode> _keys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _keysDownPending = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> _keysDown = new HashSet<KeyCode>();

        public static Vector3 mousePosition { get; private set; }

        /// <summary>
        /// A press is kept pending until the next step even if it is released first, so a click
        /// made entirely between two steps still reads as held and as Down during that one step.
        /// </summary>
        public static bool GetMouseButton(int button) => _mouse[button] || _mouseDown[button];
        public static bool GetMouseButtonDown(int button) => _mouseDown[button];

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
                _mouseDownPending[i] = false;
            }
            _keysDown.Clear();
            _keysDown.UnionWith(_keysDownPending);
            _keysDownPending.Clear();
        }

        internal static void Clear()
        {
            for (int i = 0; i < 3; i++)
                _mouse[i] = _mouseDown[i] = _mouseDownPending[i] = false;
            _keys.Clear();
            _keysDown.Clear();
            _keysDownPending.Clear();
            mousePosition = Vector3.zero;
        }
    }

    public enum KeyCode
    {
        O = 111
    }
}
