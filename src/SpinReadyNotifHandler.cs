/*
 * Fades an image in or out to show whether a free spin is available. Start sets the initial state,
 * the manager's spin-used event fades it out, and a poll every 0.2 seconds fades it back in.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections;
using GarnoNo;

public class SpinReadyNotifHandler : RGMonoBehaviour
{
	[SerializeField] Image img;

	void Start()
	{
		if ( FreeSpinCountdownManager.Instance.IsFreeSpinAvailable() ) {
			Enable();
		} else {
			Disable();
		}

		FreeSpinCountdownManager.Instance.OnFreeSpinUsed += Disable;

		StartCoroutine( UpdateState() );
	}

	void Enable()
	{
		img.DOFade( 1f, 0.2f );
	}

	void Disable()
	{
		img.DOFade( 0f, 0.2f );
	}

	IEnumerator UpdateState()
	{
		bool initial = false;
		while ( true ) {
			yield return new WaitForSeconds( 0.2f );

			// Enable runs only when availability changes from false to true between polls. Because
			// initial starts false, the first poll counts as such a change.
			if ( !initial && FreeSpinCountdownManager.Instance.IsFreeSpinAvailable() ) {
				Enable();
			}

			initial = FreeSpinCountdownManager.Instance.IsFreeSpinAvailable();
		}
	}

	void OnDestroy()
	{
		if ( FreeSpinCountdownManager.Instance != null ) {
			FreeSpinCountdownManager.Instance.OnFreeSpinUsed -= Disable;
		}
	}
}
