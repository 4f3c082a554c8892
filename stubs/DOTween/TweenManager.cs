// Stand-in for DOTween's DG.Tweening.Core.TweenManager (runs tweens on the engine's frame loop).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    /// <summary>
    /// Keeps the live tweens and advances them on Engine.Updated by Time.deltaTime. It subscribes
    /// with the first tween, and Engine.Reset kills every tween (the next Update drops them).
    /// </summary>
    internal static class TweenManager
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static bool subscribed;

        internal static T Add<T>(T t) where T : Tween
        {
            if (!subscribed)
            {
                subscribed = true;
                Engine.Updated += Update;
                Engine.Resetting += Clear;
            }
            tweens.Add(t);
            return t;
        }

        // ==== Frame loop ====

        private static void Update()
        {
            float deltaTime = Time.deltaTime;
            // Tweens made during this pass start on the next frame.
            int count = tweens.Count;
            for (int i = 0; i < count; i++)
            {
                Tween t = tweens[i];
                if (!t.active || !t.isPlaying || t.sequenceParent != null)
                    continue;
                try
                {
                    if (t.TargetDestroyed())
                        t.DoKill(false);
                    else
                        t.Tick(deltaTime);
                }
                catch (Exception e)
                {
                    // As DOTween's safe mode: the failing tween is logged and killed, the
                    // others run on.
                    Debug.LogException(e);
                    t.DoKill(false);
                }
            }
            tweens.RemoveAll(t => !t.active || t.sequenceParent != null);
        }

        private static void Clear()
        {
            foreach (Tween t in tweens.ToArray())
                t.DoKill(false);
        }

        // ==== Operations by target ====

        /// <summary>
        /// Runs the action on each live top-level tween whose target is the given one and returns
        /// how many times it reported done.
        /// </summary>
        internal static int ForTarget(object target, Func<Tween, bool> action)
        {
            int done = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.sequenceParent != null)
                    continue;
                if (!Equals(t.target, target))
                    continue;
                if (action(t))
                    done++;
            }
            return done;
        }
    }
}
