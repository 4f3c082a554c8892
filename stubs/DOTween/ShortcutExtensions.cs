// Stand-in for DOTween's DG.Tweening.ShortcutExtensions (Transform and Component shortcuts).
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Make(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return DOMoveAxis(target, 0, endValue, duration);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration)
        {
            return DOMoveAxis(target, 1, endValue, duration);
        }

        /// <summary>
        /// Tweens one axis of the position; the other axes are left as they are each frame.
        /// </summary>
        private static Tweener DOMoveAxis(Transform target, int axis, float endValue, float duration)
        {
            return DOTween.Make(target, () => target.position[axis], value =>
            {
                Vector3 position = target.position;
                position[axis] = value;
                target.position = position;
            }, endValue, duration);
        }

        /// <summary>
        /// Tweens the Euler angles; RotateMode.Fast turns each axis the short way.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            var t = (ValueTweener<Vector3>)DOTween.Make(target, () => target.eulerAngles, v => target.eulerAngles = v,
                endValue, duration);
            t.resolveEnd = ShortestRotation;
            return t;
        }

        /// <summary>
        /// End angles moved so that each axis turns the short way (under 180 degrees).
        /// </summary>
        private static Vector3 ShortestRotation(Vector3 start, Vector3 end)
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

        /// <summary>
        /// Kills the tweens whose target is this component; returns how many.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }
}
