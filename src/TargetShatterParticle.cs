/*
 * Takes a particle from the pool, recolors it and plays it at a position. It returns itself to the
 * pool once playback ends.
 */
using System.Collections;
using UnityEngine;
using GarnoNo;

public class TargetShatterParticle : PoolableObject
{
	public static void ShatterParticleAt( Vector3 pos, Color color )
	{
		var particle = MonoSingleton<ObjectPooler>.Instance.GetPooledObject<TargetShatterParticle>("");
		// Shifts the spawn point 0.15 up and 0.1 along negative z from the given position.
		particle.transform.position = pos + Vector3.up * 0.15f + Vector3.back * 0.1f;
		var mainModule = particle.particleSystem.main;
		mainModule.startColor = color;

		particle.Initialize();
	}

	void Initialize()
	{
		particleSystem.Play();

		StartCoroutine(PlayRoutine());
	}

	IEnumerator PlayRoutine()
	{
		// Checks every frame until the system stops playing, and only then deactivates it.
		yield return new WaitUntil(() => { return !particleSystem.isPlaying;});
		Deactivate();
	}

	#region implemented abstract members of PoolableObject

	public override void Init ()
	{
	}

	public override void CleanUp ()
	{
	}

	#endregion
}
