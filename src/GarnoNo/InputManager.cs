using UnityEngine;

namespace GarnoNo
{
    /// <summary>
    /// Screen touch state read straight from Input, whatever UI lies under the touch, and the
    /// on-screen joystick that registers itself here.
    /// </summary>
    public class InputManager : MonoSingleton<InputManager>
    {
        public OnScreenJoystick OnScreenJoystick;

        /// <summary>
        /// The touch position as a 0..1 fraction of the screen on each axis.
        /// </summary>
        public static Vector2 TouchPosRate
        {
            get
            {
                Vector3 touchPos = Input.mousePosition;
                return new Vector2(touchPos.x / Screen.width, touchPos.y / Screen.height);
            }
        }

        /// <summary>
        /// True on the frame the screen is touched.
        /// </summary>
        public static bool ScreenTouchDownRegardless
        {
            get { return Input.GetMouseButtonDown(0); }
        }

        /// <summary>
        /// True while the screen is touched.
        /// </summary>
        public static bool ScreenTouchingRegardless
        {
            get { return Input.GetMouseButton(0); }
        }
    }
}
