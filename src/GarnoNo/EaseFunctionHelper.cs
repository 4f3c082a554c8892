using UnityEngine;

namespace GarnoNo
{
    /// <summary>
    /// Easing curves from start to end for a progress value of 0..1.
    /// </summary>
    public static class EaseFunctionHelper
    {
        public static float EaseInOutSine(float start, float end, float value)
        {
            end -= start;
            return -end * 0.5f * (Mathf.Cos(Mathf.PI * value) - 1f) + start;
        }

        /// <summary>
        /// Overshoots the end and settles on it with a decaying spring.
        /// </summary>
        public static float EaseOutElastic(float start, float end, float value)
        {
            end -= start;
            if (value <= 0f)
            {
                return start;
            }
            if (value >= 1f)
            {
                return start + end;
            }
            const float period = 0.3f;
            const float shift = period / 4f;
            return end * Mathf.Pow(2f, -10f * value) * Mathf.Sin((value - shift) * (2f * Mathf.PI) / period) + end + start;
        }
    }
}
