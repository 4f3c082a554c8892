using GarnoNo;
using UnityEngine;

public class CameraSizeHandler : RGMonoBehaviour
{
	private void Start()
	{
		// Equals 9/16.
		float defaultRatio = 0.5625f;

		// A 1080x1920 screen gives exactly 0.5625, so nothing changes; only wider aspects switch
		// to a 60-degree field of view.
		if(defaultRatio < UnityEngine.Screen.width / (float)UnityEngine.Screen.height)
		{
			Camera myCamera = GetComponent<Camera>();
			myCamera.usePhysicalProperties = false;
			myCamera.fieldOfView = 60;
		}
	}

	
}
