// Stand-in for DOTween's DG.Tweening.TweenSettingsExtensions and TweenExtensions.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.easeType = ease;
            return t;
        }

        /// <summary>
        /// -1 loops forever; 0 counts as 1.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t.startupDone)
                return t;
            t.loops = loops < 0 ? -1 : (loops == 0 ? 1 : loops);
            t.loopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t.startupDone)
                return t;
            t.delay = delay;
            return t;
        }

        /// <summary>
        /// The end value is added to the value at the start.
        /// </summary>
        public static T SetRelative<T>(this T t) where T : Tween
        {
            if (t.startupDone)
                return t;
            t.isRelative = true;
            return t;
        }

        /// <summary>
        /// The tween is killed once the linked object is destroyed.
        /// </summary>
        public static T SetLink<T>(this T t, UnityEngine.GameObject gameObject) where T : Tween
        {
            t.owner = gameObject;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>
        /// Adds the tween at the end of the sequence (after its own delay); ignored once the
        /// sequence has started.
        /// </summary>
        public static Sequence Append(this Sequence s, Tween t)
        {
            if (s.startupDone || t == null || !t.active || t.sequenceParent != null)
                return s;
            s.Insert(s.duration, t);
            return s;
        }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween
        {
            if (t.active && !t.isComplete)
                t.isPlaying = true;
            return t;
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            t.DoKill(complete);
        }
    }
}
