/*
 * Turns screen touches into a virtual joystick whose base appears wherever a touch starts and
 * whose head follows the finger, giving stick readings from -1 to 1 on each axis. Each frame,
 * ProcessJoystick handles touch-down and release, HandleJoystickHead computes the reading while a
 * touch is held, and HandleSmoothing eases the last reading back to zero after release. Horizontal
 * and Vertical follow the raw reading while active and glide down afterwards. The base and head
 * images show only while a touch is held and IsVisible is set.
 */
using UnityEngine;

namespace GarnoNo
{
    public class OnScreenJoystick : RGMonoBehaviour
    {
        [SerializeField]
        private UnityEngine.UI.Image joystickHead;
        [SerializeField]
        private UnityEngine.UI.Image joystickBase;

        [Header("Settings")]
        public bool IsJoystickEnabled = true;
        [SerializeField]
        private bool IsVisible = true;
        [SerializeField]
        private float MovementRange = 50;
        [SerializeField, Range(1.0f, 5.0f)]
        private float JoystickFollowRate = 1.5f;
        [SerializeField]
        private float SmoothingSpeed = 1f;


        [Header("Readings")]
        [ReadOnly]
        public bool IsJoystickActive;
        [ReadOnly]
        public bool IsSmoothing;
        /// <summary>
        /// The raw values drop to zero at release, while Horizontal and Vertical are fed from
        /// lastReading until smoothing ends.
        /// </summary>
        [ReadOnly]
        public float HorizontalRaw;
        [ReadOnly]
        public float VerticalRaw;
        [ReadOnly]
        public float Horizontal;
        [ReadOnly]
        public float Vertical;
        [SerializeField, ReadOnly]
        private Vector2 startPosition;
        [SerializeField, ReadOnly]
        private Vector2 lastReading = Vector2.zero;

        private RectTransform _rt;
        private RectTransform rt
        {
            get
            {
                if (_rt == null)
                {
                    _rt = GetComponent<RectTransform>();
                }
                return _rt;
            }
        }

        private Vector2 canvasSize;
        /// <summary>
        /// Scales the input manager's touch rate by the canvas size: a rate of (0.5, 0.25) on a
        /// 1080×1920 canvas gives (540, 480).
        /// </summary>
        private Vector2 touchCanvasPos
        {
            get
            {
                Vector2 relativePos = InputManager.TouchPosRate;
                Vector2 touchPos = canvasSize;
                touchPos.x *= relativePos.x;
                touchPos.y *= relativePos.y;
                return touchPos;
            }
        }

        void Start()
        {
            InputManager.Instance.OnScreenJoystick = this;

            // The canvas size is read only here, so later canvas resizes are not reflected in
            // touch positions.
            canvasSize = joystickBase.canvas.GetComponent<RectTransform>().sizeDelta;

            previousIsJoystickEnabled = IsJoystickEnabled;
        }

        /// <summary>
        /// Lets Update spot the single frame on which the joystick was switched off.
        /// </summary>
        private bool previousIsJoystickEnabled = false;
        // Update is called once per frame
        void Update()
        {
            if (Input.GetKeyDown(KeyCode.O))
            {
                IsJoystickEnabled = !IsJoystickEnabled;
            }

            if (IsJoystickEnabled)
            {
                ProcessJoystick();
            }
            else
            {

                // Only on that frame, so smoothing is started once and not restarted each disabled
                // frame.
                if (previousIsJoystickEnabled)
                {
                    IsJoystickActive = false;
                    IsSmoothing = true;
                    lastReading = new Vector2(HorizontalRaw, VerticalRaw);
                    HorizontalRaw = VerticalRaw = 0f;
                }
            }

            // Because ProcessJoystick sets the flag first, the head already tracks the touch on
            // the frame the touch begins.
            if (IsJoystickActive)
            {
                HandleJoystickHead();
            }
            else if (IsSmoothing)
            {
                HandleSmoothing();
            }

            var shouldEnable = IsJoystickActive && IsVisible;
            joystickHead.enabled = shouldEnable;
            joystickBase.enabled = shouldEnable;

            previousIsJoystickEnabled = IsJoystickEnabled;
        }

        private void ProcessJoystick()
        {
            // Every new touch re-centres the base at the finger.
            if (InputManager.ScreenTouchDownRegardless)
            {
                IsJoystickActive = true;

                HandleInput();
            }

            if (!InputManager.ScreenTouchingRegardless && IsJoystickActive)
            {
                IsJoystickActive = false;
                IsSmoothing = true;
                lastReading = new Vector2(HorizontalRaw, VerticalRaw);
                HorizontalRaw = VerticalRaw = 0f;
            }
        }

        private void HandleSmoothing()
        {
            if (IsSmoothing)
            {
                // With a time step of 0.016 and speed 1, each frame keeps 98.4% of the reading; a
                // step times speed of 1 or more zeroes it at once.
                lastReading = Vector2.Lerp(lastReading, Vector2.zero, TimeManager.PlayerDeltaTime * SmoothingSpeed);
                if (Mathf.Abs(lastReading.x) < 0.01f && Mathf.Abs(lastReading.y) < 0.01f)
                {
                    IsSmoothing = false;
                    lastReading = Vector2.zero;
                }

                Horizontal = lastReading.x;
                Vertical = lastReading.y;
            }
        }

        private void HandleJoystickHead()
        {
            // Distances are compared squared so no square root is needed for the tests.
            float range = MovementRange * MovementRange;

            var touchPos = touchCanvasPos;
            Vector2 writingField = touchPos - startPosition;

            Vector2 normalizedWritingField = writingField.normalized;

            if (writingField.sqrMagnitude > range)
            {
                if (writingField.sqrMagnitude > range * JoystickFollowRate * JoystickFollowRate)
                {
                    // The base moves by the excess so the finger ends up exactly MovementRange ×
                    // JoystickFollowRate away: with 50 and 1.5, a 100-unit offset moves the base
                    // 25 units.
                    Vector2 followOffset = normalizedWritingField * (writingField.magnitude - MovementRange * JoystickFollowRate);

                    rt.anchoredPosition += followOffset;
                    startPosition = rt.anchoredPosition;
                }

                // Past the range the head is clamped to the rim and the reading stays a unit
                // vector.
                writingField = normalizedWritingField * MovementRange;
            }
            else
            {
                // Inside the range the reading scales with distance: an offset of (30, 0) with
                // range 50 gives (0.6, 0), and a zero offset gives zero.
                normalizedWritingField *= writingField.magnitude / MovementRange;
            }

            HorizontalRaw = Horizontal = normalizedWritingField.x;
            VerticalRaw = Vertical = normalizedWritingField.y;

            joystickHead.transform.localPosition = writingField;
        }

        private void HandleInput()
        {
            var pos = touchCanvasPos;

            joystickHead.rectTransform.anchoredPosition = pos;

            rt.anchoredPosition = pos;
            startPosition = pos;
        }
    }
}
