/*
 * Fires a destroy callback once the object stays still or a timer runs out. AutoDestroy starts
 * both a stillness check and a 5-second timer. OnFinalTargetHit cancels both and waits a random
 * 1–2 seconds instead.
 */
using GarnoNo;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class AutoDestroyer : RGMonoBehaviour
{
	UnityAction onDestroyAction;
	public void AutoDestroy(UnityAction OnDestroyAction)
	{
		onDestroyAction = OnDestroyAction;
		StartCoroutine(AutoDestroyRoutine());
		StartCoroutine(AutoDestroyTimerRoutine(5));
	}

	public void OnFinalTargetHit()
	{
		StopAllCoroutines();
		StartCoroutine(AutoDestroyTimerRoutine(UnityEngine.Random.Range(1f, 2f)));
	}

	IEnumerator AutoDestroyRoutine()
	{
		float time = 0;
		Vector3 pos = transform.position;
		float waitTime = 1.5f;
		while (time < waitTime)
		{
			time += TimeManager.DeltaTime;
			// Moving more than 0.5 units restarts the 1.5-second stillness count from the new
			// position.
			if (Vector3.Distance(transform.position, pos) > 0.5f)
			{
				time = 0;
				pos = transform.position;
			}

			yield return null;
		}
		DestroyThis();
	}

	IEnumerator AutoDestroyTimerRoutine(float time)
	{
		yield return new WaitForSeconds(time);
		DestroyThis();
	}

	public void DestroyThis()
	{
		if (onDestroyAction == null)
			return;

		onDestroyAction.Invoke();
	}
}
