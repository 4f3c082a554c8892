/*
 * Activates a fragment and throws it with a random velocity of magnitude up to 25 that never
 * points downward.
 */
using UnityEngine;
using GarnoNo;

public class TargetFragmentHandler : RGMonoBehaviour
{
	public void Shatter() {
		gameObject.SetActive( true );
		var delta = Random.insideUnitCircle * 25f;
		delta.y = Mathf.Abs( delta.y );
		rigidbody2d.velocity = delta;
	}
}
