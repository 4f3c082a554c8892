/*
 * Each frame scales this transform's X to its distance from the anchor and rotates it toward the
 * anchor, keeping it spanning the gap.
 */
using GarnoNo;
using UnityEngine;

public class PinataRopeHandler : RGMonoBehaviour
{
	[SerializeField] private Transform anchorPoint;
	private void Start()
	{
	}

	private void Update()
	{
		var ownPos = transform.position.xy();
		var targetPos = anchorPoint.position.xy();
		var rawDist = targetPos - ownPos;
		var euler = Helper.DirectionToDegree(rawDist.normalized);
		var dist = rawDist.magnitude;
		
		transform.localScale = new Vector3(dist, 1, 1);
		transform.localRotation = Quaternion.Euler(0, 0, euler);
	}
}
