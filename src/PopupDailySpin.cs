using System;
using System.Collections.Generic;
using DG.Tweening;
using GarnoNo;
using GarnoNo.Framework;
using GarnoNo.Popup;
using UnityEngine;
using Random = UnityEngine.Random;

/// <summary>
/// The prize wheel: its slices come from RewardManager; a spin (free once per cooldown, else for
/// a rewarded video) draws one by its group's win chance, turns the wheel to it and applies it.
/// </summary>
public class PopupDailySpin : PopupBase
{
    public static PopupDailySpin instance;

    // ================================================
    // INSPECTOR VARIABLES
    // ================================================
    [SerializeField] private Transform wheel;
    [SerializeField] private int sliceCount = 8;
    [SerializeField] private int spinTurns = 5;
    [SerializeField] private float spinDuration = 4f;

    // ================================================
    // PRIVATE VARIABLES
    // ================================================
    private List<RewardDetails> slices;
    private bool isBusy;

    // ================================================
    // UNITY EVENTS
    // ================================================
    private void Awake()
    {
        slices = MonoSingleton<RewardManager>.Instance.PopulateFortuneWheelSlices(sliceCount);
    }

    // ================================================
    // PUBLIC FUNCTIONS
    // ================================================
    public void OnFreeSpinButtonTap()
    {
        if (isBusy || !MonoSingleton<FreeSpinCountdownManager>.Instance.IsFreeSpinAvailable())
        {
            return;
        }

        MonoSingleton<FreeSpinCountdownManager>.Instance.UseFreeSpin();
        Spin();
    }

    public void OnWatchButtonTap()
    {
        if (isBusy)
        {
            return;
        }

        isBusy = true;

        instance = this;
        RubyFramework.instance.game = AdMode.Spin;
        RubyFramework.ShowRewardedVideo(null);
    }

    public void Success()
    {
        Spin();
    }

    /// <summary>
    /// No spin; the buttons work again.
    /// </summary>
    public void Fail()
    {
        isBusy = false;
    }

    // ================================================
    // PRIVATE FUNCTIONS
    // ================================================
    private void Spin()
    {
        isBusy = true;

        int sliceIndex = DrawSliceIndex();

        // Slices go clockwise from the pointer at the top, so turning the wheel anticlockwise by
        // the slice's angle brings it under the pointer.
        float endAngle = 360f * spinTurns + sliceIndex * 360f / slices.Count;

        DOTween.To(SetWheelAngle, 0f, endAngle, spinDuration)
            .SetEase(Ease.OutSine)
            .OnComplete(() => OnSpinComplete(sliceIndex))
            .Play();
    }

    private void SetWheelAngle(float angle)
    {
        wheel.localRotation = Quaternion.Euler(0, 0, angle);
    }

    private void OnSpinComplete(int sliceIndex)
    {
        RewardManager.ApplyReward(slices[sliceIndex]);
        isBusy = false;
    }

    /// <summary>
    /// From the hardest group to the easiest, each group wins with its WinChanceOf; the winning
    /// group's slice is picked at random among its slices. EasiestToWin (chance 1) ends the draw.
    /// </summary>
    private int DrawSliceIndex()
    {
        foreach (WinChanceGroup group in Enum.GetValues(typeof(WinChanceGroup)))
        {
            if (Random.value > RewardManager.WinChanceOf(group))
            {
                continue;
            }

            List<int> candidates = new List<int>();
            for (int i = 0; i < slices.Count; i++)
            {
                if (slices[i].WinChanceGroup == group)
                {
                    candidates.Add(i);
                }
            }

            if (candidates.Count > 0)
            {
                return candidates[Random.Range(0, candidates.Count)];
            }
        }

        return slices.Count - 1;
    }
}
