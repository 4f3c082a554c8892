/*
 * A target that breaks on any trigger contact, gets glass or explosion feedback depending on
 * isTnt, reports through OnTargetDrop, then destroys itself.
 */
using UnityEngine;
using GarnoNo.Haptic;

public class BreakableTarget : TargetHandler
{
	// TNT is modified breakable target item
	[SerializeField]
	private bool isTnt;

	private void OnTriggerEnter2D(Collider2D collision)
	{
		Intervened();
	}

	public override void Intervened()
	{
		// Only sleeping targets break; Shatter clears IsSleeping, so further contacts before
		// destruction do nothing.
		if (!IsSleeping) 
			return;

		gameObject.layer = LayerMask.NameToLayer("Target");
		Shatter();
	}

	private void Shatter()
	{
		RubyHapticManager.Haptic(HapticTypes.Selection);
		IsSleeping = false;

		if (!isTnt)
		{
			RubyHapticManager.Haptic(HapticTypes.Selection);
			GlassShatterParticle.ShatterParticleAt(transform.position);
			SoundManager.PlaySound(AudioTypes.GlassBreak, UnityEngine.Random.value + 1f, 60);
		} else
		{
			RubyHapticManager.Haptic(HapticTypes.MediumImpact);
			
			SoundManager.PlaySound(AudioTypes.Explosion, UnityEngine.Random.value + 1f, 60);
		}

		OnTargetDrop?.Invoke(this);
		Destroy(gameObject);
	}
}
