/*
 * Pooled ruby launched along its up axis with a pop-in scale; hitting the bottom wall plays
 * haptics, glass sound, particles in its material colour and a +1 text, awards currency, then
 * deactivates.
 */
using UnityEngine;
using DG.Tweening;
using GarnoNo;
using GarnoNo.Haptic;

public class PinataRuby : PoolableObject
{
    [SerializeField] protected MeshRenderer childMesh;

    public float Speed = 1;
    public float Scale = .3f;
    
    public void Initialize()
    {
        // Velocity uses only the X and Y of the up vector, scaled by Speed.
        rigidbody2d.velocity = transform.up.xy() * Speed;
        transform.localScale = Vector3.zero;
                
        transform.DOScale(Scale, .25f).SetEase(Ease.OutBack).Play();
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
        SoundManager.PlaySound (AudioTypes.GlassBreak, Random.value + 1.0f, 60);
        TargetShatterParticle.ShatterParticleAt (transform.position, childMesh.sharedMaterial.color);
        HitRubyText.RubyTextAt (transform.position, 1);
        // The currency awarded matches the 1 shown by the ruby text just above.
        MonoSingleton<UserDataManager>.Instance.AddCurrency (1);

        Deactivate();
    }

    public override void Init() { }

    public override void CleanUp() { }
}
