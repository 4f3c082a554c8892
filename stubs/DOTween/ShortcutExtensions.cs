// Stand-in for DOTween's DG.Tweening.ShortcutExtensions (Transform and Component shortcuts).
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Make(target, () => target.localScale, v => target.localScale = v, endValue, duration,
                TweenMath.Lerp, TweenMath.Add);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return DOTween.Make(target, () => target.position.x, x =>
            {
                Vector3 position = target.position;
                position.x = x;
                target.position = position;
            }, endValue, duration, TweenMath.Lerp, TweenMath.Add);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return DOTween.Make(target, () => target.position.y, y =>
            {
                Vector3 position = target.position;
                position.y = y;
                target.position = position;
            }, endValue, duration, TweenMath.Lerp, TweenMath.Add);
        }

        /// <summary>
        /// Tweens the Euler angles; RotateMode.Fast turns each axis the short way.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var t = (ValueTweener<Vector3>)DOTween.Make(target, () => target.eulerAngles, v => target.eulerAngles = v,
                endValue, duration, TweenMath.Lerp, TweenMath.Add);
            t.resolveEnd = TweenMath.ShortestRotation;
            return t;
        }

        /// <summary>
        /// Pauses the tweens whose target is this component; returns how many were playing.
        /// </summary>
        public static int DOPause(this Component target)
        {
            return Core.TweenManager.ForTarget(target, t =>
            {
                bool wasPlaying = t.isPlaying;
                t.isPlaying = false;
                return wasPlaying;
            });
        }
    }
}
