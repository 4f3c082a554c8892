/*
 * Controls one pooled, throwable ball: it waits attached and static until FireBall launches it,
 * changes its physics layer as it hits things, and deactivates itself when it drops. FireBall
 * makes the body dynamic, detaches it and gives it velocity and spin. Collisions and triggers then
 * drive the layer changes and the drop path through BallDropped. Init and CleanUp run across the
 * pool cycle to restore the skin, trail, rotation, body type, layer and parent, so the next launch
 * starts from the same state.
 */
using DG.Tweening;
using GarnoNo;
using GarnoNo.Haptic;
using UnityEngine;
using UnityEngine.Events;

public class PlayerHandler : PoolableObject
{
    [SerializeField] private MeshFilter meshFilter;
    [SerializeField] private MeshRenderer meshRenderer;

    private CircleCollider2D circleCollider;

    public bool IsThrown;

    public CircleCollider2D CircleCollider
    {
        get => circleCollider ?? (circleCollider = GetComponent<CircleCollider2D>());
    }

    /// <summary>
    /// Only vertical speed counts: a ball sliding sideways with vertical speed under 0.5 reads as
    /// stuck.
    /// </summary>
    public bool IsStuck
    {
        get => Mathf.Abs(rigidbody2d.velocity.y) < .5f;
    }

    public Mesh PlayerMesh
    {
        get { return meshFilter.mesh; }
        set { meshFilter.mesh = value; }
    }

    public Material PlayerMaterial
    {
        get { return meshRenderer.sharedMaterial; }
        set { meshRenderer.sharedMaterial = value; }
    }

    private void Start()
    {
        
    }

    /// <summary>
    /// Expects the resting state that CleanUp leaves, with a static body and a disabled collider.
    /// </summary>
    public void FireBall(Vector2 velocity)
    {
        CircleCollider.enabled = true;
        rigidbody2d.bodyType = RigidbodyType2D.Dynamic;
        rigidbody2d.velocity = velocity;
        // BallDropped is registered here, so a timed-out ball goes through the same drop effects
        // as one reaching the floor.
        GetComponent<AutoDestroyer>().AutoDestroy(BallDropped);
        // The spin is a random magnitude below the maximum with a random sign, scaled by how fast
        // the throw is. For example, a roll of 200 and a speed of 5 against a maximum speed of 10
        // gives ±100. Speeds at or above the maximum keep the full roll, since InverseLerp clamps
        // to 0..1.
        float angularSpeed = Random.Range(0, SettingsManager.Settings.MaximumThrowAngularSpeed) * ((Random.value < .5f) ? 1 : -1);
        angularSpeed *= Mathf.InverseLerp(0, SettingsManager.Settings.MaximumThrowSpeed, velocity.magnitude);
        rigidbody2d.angularVelocity = angularSpeed;
        SoundManager.PlaySound(AudioTypes.ThrowTheBall, Random.value + 2);
        IsThrown = true;
        trailRenderer.emitting = true;
        transform.SetParent(null);
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        // A ball leaves the Player layer on its first hit with anything not tagged FreeTarget or
        // Player.
        if (gameObject.layer == LayerMask.NameToLayer("Player") && !collision.gameObject.CompareTag("FreeTarget") && !collision.gameObject.CompareTag("Player"))
        {
            ChangeLayer("FreePlayer");
        }

        bool isHitPinata = collision.gameObject.layer == LayerMask.NameToLayer("Pinata");

        // This runs after the check above, so hitting the pinata first ends on PinataBrick.
        if (isHitPinata)
        {
            ChangeLayer("PinataBrick");
        }

        SoundManager.PlaySound(AudioTypes.BallHitWalls);
    }

    private void ChangeLayer(string layer)
    {
        gameObject.layer = LayerMask.NameToLayer(layer);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "BottomWall")
        {
            BallDropped();
        }
    }

    private void BallDropped()
    {
        SoundManager.PlaySound(AudioTypes.TargetHitFloor);
        RubyHapticManager.Haptic(HapticTypes.Selection);
        TargetShatterParticle.ShatterParticleAt(transform.position, spriteRenderer.color);
        Deactivate();
    }

    public override void Init()
    {
        IsThrown = false;
        trailRenderer.emitting = false;
        trailRenderer.Clear();
        UpdatePlayerSkin();
        transform.rotation = Quaternion.identity;
    }

    private void UpdatePlayerSkin()
    {
        BallDetails details = MarketManager.Instance.CurrentBallDetails;
        PlayerMesh = details.Mesh;
        PlayerMaterial = details.Material;
        // This writes the sticker onto the shared material asset, which every renderer using that
        // material shows.
        PlayerMaterial.mainTexture = details.Sticker;
    }

    public override void CleanUp()
    {
        // Velocity is cleared only while the body can still move, before it is switched to Static.
        if(rigidbody2d.bodyType != RigidbodyType2D.Static)
        {
            rigidbody2d.velocity = Vector2.zero;
        }
        rigidbody2d.bodyType = RigidbodyType2D.Static;
        CircleCollider.enabled = false;
        // Restoring the Player layer re-arms the first-hit layer switch in OnCollisionEnter2D.
        gameObject.layer = LayerMask.NameToLayer("Player");
        IsThrown = false;
        transform.SetParent(ObjectPooler.Instance.transform);
    }
}
