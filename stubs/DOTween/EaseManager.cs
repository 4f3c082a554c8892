// Stand-in for DOTween's DG.Tweening.Core.Easing.EaseManager (the ease curves).
using System;

namespace DG.Tweening.Core.Easing
{
    /// <summary>
    /// Maps a normalized time (0..1) through an ease; Back eases overshoot, so the result may leave
    /// 0..1.
    /// </summary>
    internal static class EaseManager
    {
        private const float BackOvershoot = 1.70158f;
        private const float HalfPi = (float)(Math.PI / 2);

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InSine:
                    return 1f - (float)Math.Cos(t * HalfPi);
                case Ease.OutSine:
                    return (float)Math.Sin(t * HalfPi);
                case Ease.InOutSine:
                    return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.OutQuad:
                    return -t * (t - 2f);
                case Ease.InBack:
                    return t * t * ((BackOvershoot + 1f) * t - BackOvershoot);
                case Ease.OutBack:
                    t -= 1f;
                    return t * t * ((BackOvershoot + 1f) * t + BackOvershoot) + 1f;
                default:
                    return t;
            }
        }
    }
}
