using UnityEngine;

/// <summary>
/// Shakes the camera it sits on. The offset is applied on top of wherever other scripts put the
/// camera, and taken off again each frame, so it never drifts.
/// </summary>
public class Shake : MonoBehaviour
{
    // ================================================
    // INSPECTOR VARIABLES
    // ================================================
    [SerializeField]
    private float magnitude = 0.1f;

    private float remaining;
    private Vector3 offset;

    /// <summary>
    /// Shakes for the given seconds from now, replacing what was left of a running shake.
    /// </summary>
    public void StartShake(float duration)
    {
        remaining = duration;
    }

    /// <summary>
    /// Lengthens a running shake (or starts one) by the given seconds.
    /// </summary>
    public void AddShake(float duration)
    {
        remaining = Mathf.Max(remaining, 0) + duration;
    }

    // ================================================
    // UNITY EVENTS
    // ================================================
    private void LateUpdate()
    {
        transform.localPosition -= offset;
        offset = Vector3.zero;

        if (remaining <= 0)
        {
            return;
        }

        remaining -= Time.deltaTime;

        if (remaining > 0)
        {
            offset = Random.insideUnitCircle * magnitude;
            transform.localPosition += offset;
        }
    }

    private void OnDisable()
    {
        transform.localPosition -= offset;
        offset = Vector3.zero;
        remaining = 0;
    }
}
