/*
 * Passes a 2D joint break on this chain to the WreckingBallHandler found on it or its parents.
 */
using GarnoNo;
using UnityEngine;

public class ChainHandler : RGMonoBehaviour
{
	private WreckingBallHandler _wreckingBallHandler;
	protected WreckingBallHandler wreckingBallHandler
	{
		// Looked up on first use, then cached.
		get { return _wreckingBallHandler ?? (_wreckingBallHandler = GetComponentInParent<WreckingBallHandler>()); }
	}
	
	private void OnJointBreak2D(Joint2D joint)
	{
		wreckingBallHandler.OnJointBreak();
	}
}
