/*
 * Moves the object endlessly along a stepped path of relative moves: right, up, left, right, down,
 * left. Each step takes stepDuration after a pause of stepDelay, and the sequence restarts when it
 * finishes.
 */
using DG.Tweening;
using UnityEngine;

public class StepMover : MonoBehaviour
{
	[SerializeField]
	float moveByX;
	[SerializeField]
	float moveByY;

	[SerializeField]
	float stepDuration;
	[SerializeField]
	float stepDelay;

	private void Start()
	{
		Tweener tweenHorizontalRight = transform.DOMoveX(moveByX, stepDuration).SetRelative().SetEase(Ease.Linear).SetDelay(stepDelay);
		Tweener tweenHorizontalLeft = transform.DOMoveX(-moveByX, stepDuration).SetRelative().SetEase(Ease.Linear).SetDelay(stepDelay);
		Tweener tweenVerticalUp = transform.DOMoveY(moveByY, stepDuration).SetRelative().SetEase(Ease.Linear).SetDelay(stepDelay);
		Tweener tweenVerticalDown = transform.DOMoveY(-moveByY, stepDuration).SetRelative().SetEase(Ease.Linear).SetDelay(stepDelay);

		// With moveByX 1 and moveByY 1 starting at (0,0), the object visits (1,0), (1,1), (0,1),
		// (1,1), (1,0) and (0,0), so each loop ends where it began.
		Sequence s = DOTween.Sequence();
		s.Append(tweenHorizontalRight);
		s.Append(tweenVerticalUp);
		s.Append(tweenHorizontalLeft);

		s.Append(transform.DOMoveX(moveByX, stepDuration).SetRelative().SetEase(Ease.Linear).SetDelay(stepDelay))
			.Append(tweenVerticalDown)
			.Append(transform.DOMoveX(-moveByX, stepDuration).SetRelative().SetEase(Ease.Linear).SetDelay(stepDelay))
			.SetLoops(-1, LoopType.Restart)
			.Play();
	}
}
