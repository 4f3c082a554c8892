// Stand-in for DOTween's tween classes (DG.Tweening.Tween, Tweener, Sequence).
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;

namespace DG.Tweening
{
    /// <summary>
    /// Timing shared by tweeners and sequences: delay, loops, ease, completion. TweenManager
    /// advances every playing tween once a frame; a tween inside a Sequence is moved by it instead.
    /// </summary>
    public abstract class Tween
    {
        public bool active { get; internal set; } = true;

        internal object target;
        // The object a DOTween.To setter belongs to, or the one SetLink names: once it is destroyed
        // the tween is killed, as DOTween's safe mode does when a setter fails.
        internal UnityEngine.Object owner;
        internal float duration;
        internal float delay;
        internal float elapsedDelay;
        // Time since the start, delay excluded, all loops included.
        internal float elapsed;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease easeType = Ease.OutQuad;
        internal bool isRelative;
        internal bool autoKill = true;
        internal bool isPlaying = true;
        internal bool isComplete;
        internal bool startupDone;
        internal Sequence sequenceParent;
        internal float sequencedPosition;
        internal TweenCallback onComplete;

        // Frame times are floats: a sum of frames short of a duration by less than this reaches it.
        private const float TimeEpsilon = 0.0001f;

        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : duration * loops; }
        }

        internal abstract void Startup();

        internal abstract void Render(float from, float to);

        internal virtual bool TargetDestroyed()
        {
            return (target is UnityEngine.Object o && o == null)
                || (!ReferenceEquals(owner, null) && owner == null);
        }

        // ==== Frame loop ====

        internal void Tick(float deltaTime)
        {
            if (elapsedDelay < delay)
            {
                elapsedDelay += deltaTime;
                if (elapsedDelay < delay - TimeEpsilon)
                    return;
                deltaTime = elapsedDelay - delay;
                elapsedDelay = delay;
            }

            Goto(elapsed + deltaTime);

            if (isComplete && autoKill)
                DoKill(false);
        }

        internal void Goto(float to)
        {
            float full = FullDuration;
            if (to > full - TimeEpsilon)
                to = full;
            if (to < 0f)
                to = 0f;

            if (!startupDone)
            {
                startupDone = true;
                Startup();
            }

            float from = elapsed;
            elapsed = to;
            bool wasComplete = isComplete;
            isComplete = to >= full;
            Render(from, to);

            if (isComplete && !wasComplete)
            {
                isPlaying = false;
                onComplete?.Invoke();
            }
        }

        internal void DoKill(bool complete)
        {
            if (!active)
                return;
            if (complete && !isComplete && loops >= 0)
                Goto(FullDuration);
            active = false;
            isPlaying = false;
            OnKilled();
        }

        internal virtual void OnKilled()
        {
        }

        // ==== Loops and ease ====

        /// <summary>
        /// Eased progress (0..1, beyond for Back eases) at time t, reversed on a Yoyo's way back.
        /// </summary>
        internal float Progress(float t, out int loop)
        {
            float pos;
            if (duration <= 0f)
            {
                loop = Math.Max(loops - 1, 0);
                pos = 1f;
            }
            else if (loops >= 0 && t >= duration * loops)
            {
                loop = loops - 1;
                pos = 1f;
            }
            else
            {
                loop = (int)Math.Floor(t / duration);
                pos = (t - loop * duration) / duration;
            }
            return Eased(loop, pos);
        }

        internal float Eased(int loop, float pos)
        {
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
                pos = 1f - pos;
            return EaseManager.Evaluate(easeType, pos);
        }
    }

    public abstract class Tweener : Tween
    {
    }

    /// <summary>
    /// Tweens one value through a getter and setter: the start is read when the tween starts
    /// (after its delay); a relative end is added to it.
    /// </summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly DOGetter<T> getter;
        private readonly DOSetter<T> setter;
        private readonly T endSetting;
        private readonly Func<T, T, float, T> lerp;
        private readonly Func<T, T, T> add;
        private T startValue;
        private T endValue;

        // Adjusts the end once the start is known (DORotate's shortest way round).
        internal Func<T, T, T> resolveEnd;

        internal ValueTweener(DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, float, T> lerp, Func<T, T, T> add)
        {
            this.getter = getter;
            this.setter = setter;
            this.endSetting = endValue;
            this.duration = duration;
            this.lerp = lerp;
            this.add = add;
        }

        internal override void Startup()
        {
            startValue = getter();
            endValue = isRelative ? add(startValue, endSetting) : endSetting;
            if (resolveEnd != null)
                endValue = resolveEnd(startValue, endValue);
        }

        internal override void Render(float from, float to)
        {
            setter(lerp(startValue, endValue, Progress(to, out _)));
        }
    }

    /// <summary>
    /// A timeline of tweens. Each frame it moves forward through the tweens it passes, in order, so
    /// a tween starts (and reads its start value) where the one before it ended; a Restart loop
    /// rewinds them in reverse order.
    /// </summary>
    public sealed class Sequence : Tween
    {
        private readonly List<Tween> children = new List<Tween>();

        internal Sequence()
        {
            easeType = Ease.Linear;
        }

        internal void Insert(float atPosition, Tween t)
        {
            // A nested tween's delay becomes an interval before it; it cannot loop forever.
            atPosition += t.delay;
            t.delay = t.elapsedDelay = 0f;
            if (t.loops < 0)
                t.loops = 1;
            t.autoKill = false;
            t.sequenceParent = this;
            t.sequencedPosition = atPosition;
            children.Add(t);
            duration = Math.Max(duration, atPosition + t.FullDuration);
        }

        internal override void Startup()
        {
        }

        internal override bool TargetDestroyed()
        {
            if (base.TargetDestroyed())
                return true;
            foreach (Tween child in children)
            {
                if (child.TargetDestroyed())
                    return true;
            }
            return false;
        }

        internal override void OnKilled()
        {
            foreach (Tween child in children)
                child.DoKill(false);
        }

        internal override void Render(float from, float to)
        {
            float current = Progress(from, out int fromLoop) * duration;
            float end = Progress(to, out int toLoop) * duration;
            if (toLoop - fromLoop > 2)
                fromLoop = toLoop - 2;

            for (int loop = fromLoop; loop < toLoop; loop++)
            {
                float loopEnd = Eased(loop, 1f) * duration;
                RenderTimeline(current, loopEnd);
                current = Eased(loop + 1, 0f) * duration;
                RenderTimeline(loopEnd, current);
            }
            RenderTimeline(current, end);
        }

        private void RenderTimeline(float from, float to)
        {
            if (to >= from)
            {
                for (int i = 0; i < children.Count; i++)
                {
                    Tween child = children[i];
                    float start = child.sequencedPosition;
                    if (!child.active || start > to || start + child.FullDuration < from)
                        continue;
                    child.Goto(to - start);
                }
            }
            else
            {
                for (int i = children.Count - 1; i >= 0; i--)
                {
                    Tween child = children[i];
                    float start = child.sequencedPosition;
                    if (!child.active || !child.startupDone || start > from || start + child.FullDuration < to)
                        continue;
                    child.Goto(to - start);
                }
            }
        }
    }
}
