using GarnoNo;
using GarnoNo.Haptic;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// A piñata hanging on its rope. A ball hitting it raises OnPinataHit (PinataManager flashes it)
/// and bursts pooled rubies and bricks out of its body, fanned out upward.
/// </summary>
public class PinataHandler : RGMonoBehaviour
{
    // ================================================
    // INSPECTOR VARIABLES
    // ================================================
    [SerializeField]
    private Transform body;
    [SerializeField]
    private int rubiesPerHit = 3;
    [SerializeField]
    private int bricksPerHit = 2;
    [SerializeField]
    private float burstAngle = 60;

    public UnityAction OnPinataHit;

    /// <summary>
    /// Hangs the piñata at its parent's origin, ready to be hit.
    /// </summary>
    public void Initialize()
    {
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        gameObject.SetActive(true);
    }

    /// <summary>
    /// PinataCollisionHandler forwards the body's collisions here; only balls count as hits.
    /// </summary>
    public void OnCollision(Collision2D collision)
    {
        if (collision.gameObject.GetComponent<PlayerHandler>() == null)
        {
            return;
        }

        OnPinataHit?.Invoke();
        RubyHapticManager.Haptic(HapticTypes.MediumImpact);
        SoundManager.PlaySound(AudioTypes.ImpactOnTarget);

        Vector3 origin = body.position;

        for (int i = 0; i < rubiesPerHit; i++)
        {
            PinataRuby ruby = MonoSingleton<ObjectPooler>.Instance.GetPooledObject<PinataRuby>();
            PlaceForBurst(ruby.transform, origin);
            ruby.Initialize();
        }

        for (int i = 0; i < bricksPerHit; i++)
        {
            PinataBrick brick = MonoSingleton<ObjectPooler>.Instance.GetPooledObject<PinataBrick>();
            PlaceForBurst(brick.transform, origin);
            brick.Initialize();
        }
    }

    /// <summary>
    /// The pieces fly along their own up axis, so a random tilt within burstAngle of straight up
    /// fans them out.
    /// </summary>
    private void PlaceForBurst(Transform piece, Vector3 origin)
    {
        piece.position = origin;
        piece.rotation = Quaternion.Euler(0, 0, Random.Range(-burstAngle, burstAngle));
    }
}
