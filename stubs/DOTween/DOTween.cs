// Stand-in for DOTween's DG.Tweening.DOTween (tween creation and global operations).
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Tweener To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            var t = new ValueTweener<Color>(getter, setter, endValue, duration, TweenMath.Lerp, TweenMath.Add);
            t.owner = setter.Target as UnityEngine.Object;
            return TweenManager.Add(t);
        }

        /// <summary>
        /// A virtual tween: the setter gets the values from startValue to endValue.
        /// </summary>
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            var t = new ValueTweener<float>(() => startValue, setter, endValue, duration, TweenMath.Lerp, TweenMath.Add);
            t.owner = setter.Target as UnityEngine.Object;
            return TweenManager.Add(t);
        }

        public static Sequence Sequence()
        {
            return TweenManager.Add(new Sequence());
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            if (targetOrId == null)
                return 0;
            return TweenManager.ForTarget(targetOrId, t =>
            {
                t.DoKill(complete);
                return true;
            });
        }

        internal static Tweener Make<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            var t = new ValueTweener<T>(getter, setter, endValue, duration, lerp, add);
            t.target = target;
            return TweenManager.Add(t);
        }
    }

    /// <summary>
    /// Unclamped interpolation and addition of the tweened value types (Back eases overshoot).
    /// </summary>
    internal static class TweenMath
    {
        internal static float Lerp(float a, float b, float t)
        {
            return a + (b - a) * t;
        }

        internal static float Add(float a, float b)
        {
            return a + b;
        }

        internal static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            return new Vector2(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t));
        }

        internal static Vector2 Add(Vector2 a, Vector2 b)
        {
            return new Vector2(a.x + b.x, a.y + b.y);
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));
        }

        internal static Vector3 Add(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        internal static Color Lerp(Color a, Color b, float t)
        {
            return new Color(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t));
        }

        internal static Color Add(Color a, Color b)
        {
            return new Color(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a);
        }

        /// <summary>
        /// End angles moved so that each axis turns the short way (under 180 degrees).
        /// </summary>
        internal static Vector3 ShortestRotation(Vector3 start, Vector3 end)
        {
            return new Vector3(start.x + Wrap180(end.x - start.x), start.y + Wrap180(end.y - start.y),
                start.z + Wrap180(end.z - start.z));
        }

        private static float Wrap180(float angle)
        {
            angle %= 360f;
            if (angle > 180f)
                angle -= 360f;
            else if (angle < -180f)
                angle += 360f;
            return angle;
        }
    }
}
