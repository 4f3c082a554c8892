/*
 * Plays a pooled explosion effect at a world point and hands the object back to the pool once its
 * particles stop.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using GarnoNo;

public class ExplosionParticleHandler : PoolableObject
{
    const float baseScale = 2f;

    public static void ExplosionAt(Vector2 pos, float scale = 1.0f)
    {
        ExplosionParticleHandler particle = ObjectPooler.Instance.GetPooledObject<ExplosionParticleHandler>();
        particle.transform.position = pos;
        // The scale multiplies a base of 2, so a scale of 1.5 gives a local scale of 3 on every
        // axis.
        particle.transform.localScale = (baseScale * scale) * Vector3.one;
        particle.PlayExplosion();
    }

    private void PlayExplosion()
    {
        particleSystem.Play(true);

        StartCoroutine(PlayRoutine());
    }

    private IEnumerator PlayRoutine()
    {
        // Checks each frame until the system, including the children started by Play(true), stops
        // playing, then calls Deactivate.
        yield return new WaitWhile(() => particleSystem.isPlaying);
        Deactivate();
    }

    public override void CleanUp()
    {

    }

    public override void Init()
    {

    }
}
