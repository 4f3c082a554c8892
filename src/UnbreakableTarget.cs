/*
 * A level target that wakes on its first contact or intervention: it becomes a dynamic body tagged
 * FreeTarget, starts a colour fade and arms an auto-destroy timer. It shatters when it enters the
 * BottomWall trigger or when the auto-destroyer calls back; shattering spawns particles, raises
 * OnTargetDrop and destroys the object. Its AutoDestroyer stays subscribed to
 * GameManager.OnFinalTargetHit from Awake until Shatter.
 */
using UnityEngine;
using GarnoNo;
using GarnoNo.Haptic;

public class UnbreakableTarget : TargetHandler
{
    private ColorFade _colorFade;
    private AutoDestroyer _autoDestroyer;

    private ColorFade colorFade
    {
        get
        {
            return _colorFade ?? (_colorFade = GetComponent<ColorFade>());
        }
    }

    private AutoDestroyer autoDestroyer
    {
        get
        {
            return _autoDestroyer ?? (_autoDestroyer = GetComponent<AutoDestroyer>());
        }
    }

    /// <summary>
    /// Hides the base Awake rather than overriding it, so base.Awake is called explicitly after the
    /// subscription.
    /// </summary>
    protected new void Awake()
    {
        GameManager.Instance.OnFinalTargetHit += autoDestroyer.OnFinalTargetHit;

        base.Awake();
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // Launch force is added only while the body is still kinematic and the other object
        // carries a LastVelocityDetector. After that the body is dynamic, and later hits only
        // reach Intervened.
        if (rigidbody2d.bodyType == RigidbodyType2D.Kinematic &&
            collision.gameObject.GetComponent<LastVelocityDetector>())
        {
            // Gain dynamic feeling when it's launched

            Vector2 bulletVelocity = collision.gameObject.GetComponent<LastVelocityDetector>().LastVelocity;
            float bulletMass = collision.rigidbody.mass;

            rigidbody2d.bodyType = RigidbodyType2D.Dynamic;
            rigidbody2d.gravityScale = 1;
            // The force is 75 × bullet velocity × bullet mass / target mass, applied at the first
            // contact point. For example, velocity (10, 0) with both masses 1 gives a force of
            // (750, 0).
            rigidbody2d.AddForceAtPosition(75f * bulletVelocity * bulletMass / rigidbody2d.mass, collision.contacts[0].point);
        }

        Intervened(); // Wake up the target
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if( collision.CompareTag("BottomWall") )
        {
            Shatter();
        }
    }

    /// <summary>
    /// The IsSleeping guard makes the wake-up run once, and later calls return immediately.
    /// Reparenting the target under LevelHandler detaches it from whatever held it before.
    /// </summary>
    public override void Intervened()
    {
        if( !IsSleeping )
        {
            return;
        }

        SoundManager.PlaySound(AudioTypes.ImpactOnTarget, Random.value + 1);

        gameObject.layer = LayerMask.NameToLayer("Target");
        gameObject.tag = "FreeTarget";

        transform.SetParent(LevelHandler.Instance.transform);

        IsSleeping = false;
        rigidbody2d.bodyType = RigidbodyType2D.Dynamic;
        rigidbody2d.gravityScale = 1;

        colorFade.StartColorFade(childMesh);

        OnTargetHit?.Invoke(this);

        autoDestroyer.AutoDestroy(Shatter);

        RubyHapticManager.Haptic(HapticTypes.Selection);
    }

    private void Shatter()
    {
        // Unsubscribing before Destroy keeps GameManager from holding a handler of this destroyed
        // object.
        GameManager.Instance.OnFinalTargetHit -= autoDestroyer.OnFinalTargetHit;

        RubyHapticManager.Haptic(HapticTypes.Selection);
        SoundManager.PlaySound(AudioTypes.TargetHitFloor, Random.value + 1);

        TargetShatterParticle.ShatterParticleAt(transform.position, childMesh.GetMeshColor());

        OnTargetDrop?.Invoke(this);

        Destroy(gameObject);
    }
}
