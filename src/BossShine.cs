/*
 * Shows the object, plays its particles, and hides it once playback finishes.
 */
using System.Collections;
using GarnoNo;
using UnityEngine;

public class BossShine : RGMonoBehaviour
{
	public void Shine()
	{
		gameObject.SetActive(true);

		StartCoroutine(ShineRoutine());
	}

	private IEnumerator ShineRoutine()
	{
		particleSystem.Play();
		// Checked every frame.
		yield return new WaitWhile(() => particleSystem.isPlaying);
		gameObject.SetActive(false);
	}
}
