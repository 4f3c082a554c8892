using System;
using System.Collections;
using UnityEngine;

namespace GarnoNo.Framework
{

    /// Retries an action with a delay that doubles after each attempt. The component sits on the
    /// RubyFramework object and runs the waiting of every ExpBackoff it creates.

    public class ExponentialBackoff : MonoSingleton<ExponentialBackoff>
    {
        private const float FirstDelay = 1f;
        private const float MaxDelay = 64f;

        public static ExpBackoff CreateExpBackoff(Action action, string tag)
        {
            return new ExpBackoff(action, tag);
        }

        /// One retry schedule: Start waits the current delay, then doubles it (up to MaxDelay) for
        /// the next time; Reset goes back to the first delay.
        public class ExpBackoff
        {
            private readonly Action action;
            private readonly string tag;
            private float delay = FirstDelay;
            private Coroutine pending;

            public ExpBackoff(Action action, string tag)
            {
                this.action = action;
                this.tag = tag;
            }

            public void Start()
            {
                // A retry already waiting is not doubled up.
                if (pending != null)
                {
                    RubyLog.Log(tag, "Retry already scheduled");
                    return;
                }

                ExponentialBackoff host = Instance;
                if (host == null)
                {
                    RubyLog.LogE(tag, "No ExponentialBackoff component, not retrying");
                    return;
                }

                RubyLog.Log(tag, "Retrying in " + delay + "s");
                pending = host.StartCoroutine(RunAfter(delay));
                delay = Mathf.Min(delay * 2, MaxDelay);
            }

            public void Reset()
            {
                delay = FirstDelay;

                if (pending != null && Instance != null)
                {
                    Instance.StopCoroutine(pending);
                }
                pending = null;
            }

            private IEnumerator RunAfter(float wait)
            {
                yield return new WaitForSeconds(wait);

                // Cleared before the call, so the action may start or reset this backoff again.
                pending = null;
                action();
            }
        }
    }
}
