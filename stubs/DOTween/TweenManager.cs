// Stand-in for DOTween's DG.Tweening.Core.TweenManager (runs tweens on the engine's frame loop).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    /// <summary>
    /// Keeps the live tweens and advances them on Engine.Updated by Time.deltaTime. It subscribes
    /// when a tween is made, and drops every tween when the frame count goes back (Engine.Reset).
    /// </summary>
    internal static class TweenManager
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static int lastFrame = -1;
        private static bool updating;

        internal static T Add<T>(T t) where T : Tween
        {
            CheckReset();
            Engine.Updated -= Update;
            Engine.Updated += Update;
            tweens.Add(t);
            return t;
        }

        // ==== Frame loop ====

        private static void Update()
        {
            CheckReset();
            float deltaTime = Time.deltaTime;
            updating = true;
            try
            {
                // Tweens made during this pass start on the next frame.
                int count = tweens.Count;
                for (int i = 0; i < count; i++)
                {
                    Tween t = tweens[i];
                    if (!t.active || !t.isPlaying || t.sequenceParent != null)
                        continue;
                    if (t.TargetDestroyed())
                    {
                        t.DoKill(false);
                        continue;
                    }
                    t.Tick(deltaTime);
                }
            }
            finally
            {
                updating = false;
            }
            tweens.RemoveAll(t => !t.active || t.sequenceParent != null);
        }

        private static void CheckReset()
        {
            int frame = Time.frameCount;
            if (frame < lastFrame)
            {
                foreach (Tween t in tweens)
                {
                    t.active = false;
                    t.isPlaying = false;
                }
                if (!updating)
                    tweens.Clear();
            }
            lastFrame = frame;
        }

        // ==== Operations by target ====

        /// <summary>
        /// Runs the action on each live top-level tween whose target is the given one (all of them
        /// for a null target) and returns how many there were.
        /// </summary>
        internal static int ForTarget(object target, Func<Tween, bool> action)
        {
            int done = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active || t.sequenceParent != null)
                    continue;
                if (target != null && !Equals(t.target, target))
                    continue;
                if (action(t))
                    done++;
            }
            return done;
        }
    }
}
