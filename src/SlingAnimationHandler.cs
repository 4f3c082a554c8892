/*
 * Animates the slingshot. UpdateLine rotates the object, bends the blob for a pull amount t and
 * places the attached ball at the blob's bottom. Update jitters the blob around its starting
 * position, more strongly as t nears a full pull. ResetSling springs the sling back to rotation 0
 * and t 0 over half a second with an elastic ease, feeding each frame through UpdateLine with
 * isReset set so the routine does not cancel itself. Any other UpdateLine call stops a running
 * reset.
 */
using System.Collections;
using System.Collections.Generic;
using GarnoNo;
using UnityEngine;

public class SlingAnimationHandler : MonoBehaviour
{
    [SerializeField]
    AimBlobHandler blob;

    public CircleCollider2D PlayerBall { get; set; }

    [SerializeField]
    float maxShakeStrength = 1f;

    float lastT, lastRotation, shakeT;

    Vector3 basePosition;

    Coroutine prevRoutine;

    void OnValidate() { }

    void Start()
    {
        // Jitter in Update is measured from this starting position.
        basePosition = blob.transform.localPosition;
    }

    void Update()
    {
        blob.transform.localPosition = basePosition + Random.insideUnitCircle.xy0() * maxShakeStrength * shakeT;
    }

    public void UpdateLine(float rotation, float t, bool isReset = false)
    {
        if (!isReset)
            StopReset();

        // Shake is 0 up to t 0.75 and rises to 1 at t 1. For example, t 0.875 gives 0.5, so the
        // blob jitters within half of maxShakeStrength.
        shakeT = Mathf.InverseLerp(.75f, 1f, t);

        lastT = t;
        lastRotation = rotation;
        blob.UpdateBlob(t);

        if (PlayerBall != null)
        {
            var size = PlayerBall.radius;
            var length = -blob.BottomLength;
            var width = -blob.LineWidth * .5f;
            // The ball sits BottomLength units along the blob's downward axis from the base
            // position.
            var pos = basePosition + blob.transform.up * length;
            PlayerBall.transform.localPosition = pos;
        }

        transform.rotation = Quaternion.Euler(0, 0, rotation);
    }

    public void ResetSling()
    {
        StopReset();
        prevRoutine = StartCoroutine(ResetSlingRoutine());
    }

    void StopReset()
    {
        if (prevRoutine != null)
            StopCoroutine(prevRoutine);
    }

    IEnumerator ResetSlingRoutine()
    {
        var timer = 0f;
        var maxTime = .5f;
        var startR = Helper.StayInAngle(lastRotation);
        var startT = lastT;

        while (timer < maxTime)
        {
            timer += TimeManager.DeltaTime;

            var progress = timer / maxTime;
            // The elastic ease overshoots, and LerpUnclamped lets t pass beyond 0 briefly so the
            // sling wobbles before settling.
            var ease = EaseFunctionHelper.EaseOutElastic(0, 1, progress);

            var r = Mathf.LerpAngle(startR, 0, ease);
            var t = Mathf.LerpUnclamped(startT, 0, ease);

            UpdateLine(r, t, true);
            yield return null;
        }

        // Pins the exact rest pose, whatever the last eased value was.
        UpdateLine(0, 0, true);
    }
}
