/*
 * Keeps the attached Button interactable only while a rewarded video is available, and listens to
 * RubyFramework's availability event only while the component is enabled. OnEnable subscribes and
 * then applies the current availability at once, so a change made while the component was disabled
 * is still picked up.
 */
using GarnoNo;
using GarnoNo.Framework;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class RewardedVideoDisabler : RGMonoBehaviour
{
    private Button _button;

    private Button button
    {
        get
        {
            return _button ?? (_button = GetComponent<Button>());
        }
    }

    private void OnEnable()
    {
        RubyFramework.OnRewardedAvailabilityChanged += OnRewardedAvailabilityChanged;
        OnRewardedAvailabilityChanged(RubyFramework.HasRewardedVideo());
    }

    private void OnDisable()
    {
        RubyFramework.OnRewardedAvailabilityChanged -= OnRewardedAvailabilityChanged;
    }

    private void OnRewardedAvailabilityChanged(bool isVideoAvailable)
    {
        button.interactable = isVideoAvailable;
    }
}
