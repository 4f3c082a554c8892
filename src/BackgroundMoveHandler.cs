/*
 * Scrolls a boss background material sideways, with a speed multiplier that eases between values.
 * Start subscribes to game events and makes the material transparent unless this is a boss level.
 * When a boss level starts, or the game starts on one, scrolling begins, and one second later the
 * multiplier eases from its initial 5 down to 1. Level completion eases it up to fastModifier.
 * Each change takes one second with an ease-in-out sine and replaces any change still running.
 */
using GarnoNo;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class BackgroundMoveHandler : RGMonoBehaviour
{
	[SerializeField] Material bossMaterial;
	[SerializeField] float moveSpeed = 1;
	[SerializeField] float fastModifier = 5;

	bool isMoving;
	float moveOffset;
	float initialPos;
	float speedModifier = 5;
	Coroutine prevRoutine;
	void Start()
	{
		GameManager.Instance.OnGameStarted += OnGameStarted;
		GameManager.Instance.OnBossLevelStarted += OnBossLevelStarted;

		GameManager.Instance.OnLevelComplete += SpeedUp;
		if (!MonoSingleton<LevelManager>.Instance.IsBossLevel)
		{
			bossMaterial.SetColor("_Color", Color.white.ChangeAlpha(0));
		}
		else
		{
			bossMaterial.SetColor("_Color", MonoSingleton<LevelColorManager>.Instance.GetBossStarColor());
		}
	}

	void OnGameStarted()
	{
		if (MonoSingleton<LevelManager>.Instance.IsBossLevel)
		{

			isMoving = true;
			Invoke(nameof(SlowDown), 1);
		}

		GameManager.Instance.OnGameStarted -= OnGameStarted;
	}

	void OnBossLevelStarted()
	{
		isMoving = true;
		Invoke(nameof(SlowDown), 1);
		
		GameManager.Instance.OnBossLevelStarted -= OnBossLevelStarted;
	}

	void Update()
	{
		if (isMoving)
		{

			moveOffset += TimeManager.DeltaTime * moveSpeed * speedModifier;
			// Keeps the offset within [0, 1), so 1.2 becomes 0.2.
			moveOffset = Mathf.Repeat(moveOffset, 1);
			bossMaterial.SetTextureOffset("_MainTex", Vector3.right * moveOffset);
		}
	}

	void SpeedUp(bool val = false)
	{
		ChangeSpeedModifier(fastModifier);
	}

	void SlowDown()
	{
		ChangeSpeedModifier(1);
	}

	void ChangeSpeedModifier(float val)
	{
		// Coroutines cannot start on an inactive object, so speed changes are skipped while it is
		// inactive.
		if (!gameObject.activeInHierarchy) return;
		if (prevRoutine != null)
			StopCoroutine(prevRoutine);

		prevRoutine = StartCoroutine(SpeedModifierChangeRoutine(val));
	}

	IEnumerator SpeedModifierChangeRoutine(float val)
	{
		float startSpeed = speedModifier;
		float finalValue = val;

		float time = 0;
		float totalTime = 1f;

		while (time < totalTime)
		{
			time += TimeManager.DeltaTime;
			float t = time / totalTime;
			float smoothed_t = EaseFunctionHelper.EaseInOutSine(0, 1, t);
			speedModifier = Mathf.Lerp(startSpeed, finalValue, smoothed_t);
			yield return null;
		}
		speedModifier = finalValue;
		prevRoutine = null;
	}
}
