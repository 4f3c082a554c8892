/*
 * Counts obstacle hits that land in quick succession and shakes the camera as the streak grows.
 * Each hit increments the counter and resets a shared timer. A single coroutine runs while hits
 * keep coming less than 0.5 s apart. Once that gap is exceeded, the coroutine clears the streak
 * and frees its own handle, so the next hit starts it again.
 */
using System.Collections;
using System.Collections.Generic;
using GarnoNo;
using UnityEngine;

public class ComboManager : GarnoNo.MonoSingleton<ComboManager>
{
    [SerializeField]
    private ComboDetails comboDetails;

    [ReadOnly]
    public int comboCounter = 0;
    private float comboTimer = 0.0f;

    private Coroutine comboRoutine;
    private Combo? currentCombo;

    private void Awake()
    {
    }
    private void Start()
    {
        GameManager.Instance.OnObstacleHit += OnObstacleHit;
    }

    private void OnObstacleHit(TargetHandler obstacle)
    {
        AddCombo();
    }

    private void AddCombo()
    {
        comboCounter++;
        // Resetting the timer extends the window of the running coroutine instead of starting a
        // second one.
        comboTimer = 0.0f;

        if (comboRoutine == null)
        {
            comboRoutine = StartCoroutine(ComboRoutine());
        }

        UpdateCombo();
    }

    private IEnumerator ComboRoutine()
    {
        float timeToEnd = 0.5f;

        while (comboTimer < timeToEnd)
        {
            comboTimer += TimeManager.DeltaTime;
            yield return null;
        }

        comboCounter = 0;
        comboRoutine = null;
        currentCombo = null;
    }

    private void UpdateCombo()
    {
        float screenShakeDuration = 0.15f;

        // With MinimumCombo 3, the third hit starts a 0.15 s shake, and each later hit adds 0.05 s
        // to it.
        if (comboCounter == comboDetails.MinimumCombo)
        {
            GameManager.Instance.OnCameraShake?.Invoke(screenShakeDuration);
        }
        else if (comboCounter > comboDetails.MinimumCombo)
        {
            GameManager.Instance.OnCameraShakeAdd?.Invoke(screenShakeDuration / comboDetails.MinimumCombo);
        }
    }
}
