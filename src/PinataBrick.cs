/*
 * Pooled brick launched along its up axis with a pop-in scale and random colour; hitting the
 * bottom wall triggers haptics, sound and particles in that colour, then deactivation.
 */
using UnityEngine;
using DG.Tweening;
using GarnoNo;
using GarnoNo.Haptic;

public class PinataBrick : PoolableObject
{
    [SerializeField] protected MeshFilter childMesh;

    public float Speed = 1;
    public float Scale = .3f;
    
    public void Initialize()
    {
        rigidbody2d.velocity = transform.up.xy() * Speed;
        transform.localScale = Vector3.zero;
                
        transform.DOScale(Scale, .25f).SetEase(Ease.OutBack).Play();

        // Only hue varies; saturation, value and alpha stay at 1, giving a fully saturated opaque
        // colour.
        Color color = Random.ColorHSV(0, 1, 1, 1, 1, 1, 1, 1);
        childMesh.ChangeMeshColor(color);
    }

    private void OnTriggerEnter2D (Collider2D collision)
    {
        if (collision.CompareTag ("BottomWall"))
        {
            Shatter();
        }
    }
    
    private void Shatter ()
    {
        RubyHapticManager.Haptic (HapticTypes.Selection);
        SoundManager.PlaySound (AudioTypes.TargetHitFloor, Random.value + 1.0f, 60);
        TargetShatterParticle.ShatterParticleAt(transform.position, childMesh.GetMeshColor());

        Deactivate();
    }

    public override void Init() { }

    public override void CleanUp() { }
}
