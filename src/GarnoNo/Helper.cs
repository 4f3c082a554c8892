using UnityEngine;

namespace GarnoNo
{
    /// <summary>
    /// Small screen and math helpers.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// True for a screen taller than 2:1 (iPhone X and later), whose notch needs insets.
        /// </summary>
        public static bool IsIPhoneX
        {
            get { return (float)Screen.height / Screen.width > 2f; }
        }

        /// <summary>
        /// Linear interpolation of doubles; t is clamped to 0..1.
        /// </summary>
        public static double Lerp(double from, double to, float t)
        {
            return from + (to - from) * Mathf.Clamp01(t);
        }

        /// <summary>
        /// Angle of a direction in degrees, counterclockwise from the x axis: (0, 1) gives 90.
        /// </summary>
        public static float DirectionToDegree(Vector2 direction)
        {
            return Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        }

        /// <summary>
        /// Wraps an angle into -180..180: 270 gives -90.
        /// </summary>
        public static float StayInAngle(float angle)
        {
            angle %= 360f;
            if (angle > 180f)
            {
                angle -= 360f;
            }
            else if (angle < -180f)
            {
                angle += 360f;
            }
            return angle;
        }
    }
}
