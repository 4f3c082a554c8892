/*
 * Pooled splatter sprite whose colour and sprite are set by the caller. Two coroutines, which the
 * caller starts, animate it: FadeIn grows it between two scales, and FadeOut waits, fades its
 * alpha to zero and then deactivates it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GarnoNo.Splatter
{
    public class Splatter : PoolableObject
    {
        public override void CleanUp()
        {
        }

        public override void Init()
        {
        }

        // Use this for initialization
        void Start()
        {
        }

        public void SetSprite(Sprite sprite)
        {
            spriteRenderer.sprite = sprite;
        }

        public void SetColor(Color color)
        {
            spriteRenderer.color = color;
        }

        public IEnumerator FadeIn(float fadeDuration, Vector3 initialScale, Vector3 endScale)
        {
            float t = 0;
            while (t < 1f)
            {
                // Steps are scaled by the duration, so t reaches 1 after about fadeDuration
                // seconds; the overshoot on the last frame is absorbed by the clamping Lerp and
                // the final assignment.
                t += Time.deltaTime / fadeDuration;
                transform.localScale = Vector3.Lerp(initialScale, endScale, t);
                yield return null;
            }
            transform.localScale = endScale;
        }

        public IEnumerator FadeOut(float fadeOutStartDelay, float fadeOutDuration)
        {
            yield return new WaitForSeconds(fadeOutStartDelay);

            Color startColor = spriteRenderer.color;
            Color endColor = startColor;
            // Only alpha changes; the tint keeps its RGB values.
            endColor.a = 0;
            float t = 0;
            while (t < 1f)
            {
                t += Time.deltaTime / fadeOutDuration;
                spriteRenderer.color = Color.Lerp(startColor, endColor, t);
                yield return null;
            }
            spriteRenderer.color = endColor;
            // Deactivates itself only after the fade finishes, so stopping this coroutine early
            // leaves the splatter active.
            Deactivate();
        }
    }
}
