/*
 * Drives an aiming line and its ball holder from one value t between 0 and 1. It blends a width
 * curve between two curves, stretches the line vertically, moves its colour toward white and grows
 * the holder. Start resets it to t = 0.
 */
using GarnoNo;
using UnityEngine;

public class AimBlobHandler : RGMonoBehaviour
{
	[SerializeField] bool IsTesting;
	[SerializeField][Range(0f, 1f)] float TestT;

	[SerializeField] SpriteRenderer ballHolderSpriteRenderer;
	[SerializeField] LineRenderer line;
	[SerializeField] AnimationCurve minCurve;
	[SerializeField] AnimationCurve maxCurve;

	public float maxDepth = 2;
	[SerializeField] int numberOfPoints = 50;

	[SerializeField] float minScale = 0.05f;
	[SerializeField] float maxScale = 1.5f;

	/// <summary>
	/// This is the scaled length of the line. With maxDepth 2 at t = 0, it is 2 × 0.05 = 0.1.
	/// </summary>
	public float BottomLength => maxDepth * line.transform.localScale.y;
	public float LineWidth => line.endWidth;

	public void UpdateBlob(float t)
	{
		AnimationCurve animationCurve = new AnimationCurve();
		// Each new key keeps its minCurve time and blends value and tangents toward maxCurve, so
		// maxCurve needs at least as many keys as minCurve.
		for (int i = 0; i < minCurve.keys.Length; i++)
		{
			Keyframe min = minCurve.keys[i];
			Keyframe minValue = minCurve[i];
			Keyframe maxValue = maxCurve[i];
			min.value = Mathf.Lerp(minValue.value, maxValue.value, t);
			min.inTangent = Mathf.Lerp(minValue.inTangent, maxValue.inTangent, t);
			min.outTangent = Mathf.Lerp(minValue.outTangent, maxValue.outTangent, t);
			animationCurve.AddKey(min);
		}
		line.widthCurve = animationCurve;
		line.transform.localScale = new Vector3(1, Mathf.Lerp(minScale, maxScale, t), 1);
		// The colour reaches at most 30% white, at t = 1.
		Color col= line.endColor = line.startColor = Color.Lerp(MonoSingleton<LevelColorManager>.Instance.GetAimBlobColor(), Color.white, t * 0.3f);
		ballHolderSpriteRenderer.transform.localScale = Vector3.one * t;
	}

	void Start()
	{
		UpdateBlob(0);
	}
}
