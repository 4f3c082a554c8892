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
            Tweener t = Make(null, getter, setter, endValue, duration);
            t.owner = setter.Target as UnityEngine.Object;
            return t;
        }

        /// <summary>
        /// A virtual tween: the setter gets the values from startValue to endValue.
        /// </summary>
        public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
        {
            Tweener t = Make(null, () => startValue, setter, endValue, duration);
            t.owner = setter.Target as UnityEngine.Object;
            return t;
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

        // ==== Tweens of one value, interpolated unclamped (Back eases overshoot) ====

        internal static Tweener Make(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Make(target, getter, setter, endValue, duration, Mathf.LerpUnclamped, (a, b) => a + b);
        }

        internal static Tweener Make(object target, DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration)
        {
            return Make(target, getter, setter, endValue, duration, Vector2.LerpUnclamped, (a, b) => a + b);
        }

        internal static Tweener Make(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Make(target, getter, setter, endValue, duration, Vector3.LerpUnclamped, (a, b) => a + b);
        }

        internal static Tweener Make(object target, DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Make(target, getter, setter, endValue, duration, Color.LerpUnclamped, (a, b) => a + b);
        }

        /// <summary>
        /// Here every value type goes through one generic tweener, given a lerp and an add
        /// function, whereas DOTween uses a separate plugin for each type.
        /// </summary>
        private static Tweener Make<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            var t = new ValueTweener<T>(getter, setter, endValue, duration, lerp, add);
            t.target = target;
            return TweenManager.Add(t);
        }
    }
}
