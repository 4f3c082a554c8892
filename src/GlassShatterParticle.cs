/*
 * Plays a pooled shatter particle effect at a given point and hands the object back through
 * Deactivate once the particle system has stopped playing, so callers only need the static
 * ShatterParticleAt entry point.
 */
using System.Collections;
using UnityEngine;
using GarnoNo;
public class GlassShatterParticle : PoolableObject
{
    public static void ShatterParticleAt(Vector3 pos)
    {
        GlassShatterParticle shatterParticle =
            ObjectPooler.Instance.GetPooledObject<GlassShatterParticle>(string.Empty);
        // Lifts the effect 0.25 units above the requested point.
        shatterParticle.transform.position = pos + Vector3.up * 0.25f;
        shatterParticle.Initialize();
    }
    private void Initialize()
    {
        particleSystem.Play();
        StartCoroutine(PlayRoutine());
    }
    private IEnumerator PlayRoutine()
    {
        // Polls each frame until the system finishes, so deactivation follows the effect's own
        // length.
        yield return new WaitUntil(() => !particleSystem.isPlaying);
        Deactivate();
    }
    public override void Init()
    {
    }
    public override void CleanUp()
    {
    }
}
