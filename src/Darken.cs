/*
 * Pulses the mesh color endlessly between its starting color and a darker target, one yo-yo leg of
 * animTime each way.
 */
using DG.Tweening;
using GarnoNo;
using UnityEngine;

public class Darken : RGMonoBehaviour
{
	[SerializeField]
	float animTime;

	[SerializeField]
	float targetValueV;

	private void Start()
	{
		// A targetValueV of 0.5 aims halfway to black, and 1 keeps the starting color.
		DOTween.To(HandleDOGetter, HandleDOSetter, Color.Lerp(Color.black, meshFilter.GetMeshColor(), targetValueV), animTime).SetLoops(-1, LoopType.Yoyo).SetEase(Ease.InOutSine);
	}

	void HandleDOSetter(Color pNewValue)
	{
		meshFilter.ChangeMeshColor(pNewValue);
	}

	Color HandleDOGetter()
	{
		return meshFilter.GetMeshColor();
	}
}
