/*
 * Runs a settings menu in which one button expands or collapses a row of haptic, sound,
 * restore-purchases and consent buttons. Opening and closing use staggered DOTween scale tweens
 * plus a rotation of the settings button. Two flags track the state: isTransitioning blocks clicks
 * while a tween runs, and isSettingsExtended picks the direction. EnableButtons or DisableButtons
 * resets both flags; they are called by name through Invoke after the 0.25 s animation. The haptic
 * and sound buttons toggle global settings and swap their sprites to match.
 */
using DG.Tweening;
using GarnoNo;
using GarnoNo.Framework;
using GarnoNo.Haptic;
using UnityEngine;
using UnityEngine.UI;

public class SettingsGroupUIHandler : RGMonoBehaviour
{
    [SerializeField] private Button settingsButton;
    [SerializeField] private Button hapticButton;
    [SerializeField] private Button soundButton;
    [SerializeField] private Button restorePurchasesButton;
    [SerializeField] private Button consentButton;

    [SerializeField] private Sprite hapticOn;
    [SerializeField] private Sprite hapticOff;

    [SerializeField] private Sprite soundOn;
    [SerializeField] private Sprite soundOff;

    [SerializeField] private float minBGWidth;
    [SerializeField] private float maxBGWidth;

    private bool isSettingsExtended;
    private bool isTransitioning;

    private void Start()
    {
        UpdateHapticButton();
        UpdateSoundButton();

        if( RubyFramework.IsGDPRApplicable() )
        {
            consentButton.gameObject.SetActive(true);
        }
        else
        {
            consentButton.gameObject.SetActive(false);
        }
    }

    private void UpdateHapticButton()
    {
        hapticButton.image.sprite = !RubyHapticManager.IsDisabled ? hapticOn : hapticOff;
    }

    private void UpdateSoundButton()
    {
        soundButton.image.sprite = !SoundManager.Mute ? soundOn : soundOff;
    }

    /// <summary>
    /// Clicks during a transition are ignored. The click plays at pitch 2 when opening and 1.5 when
    /// closing.
    /// </summary>
    public void OnSettingsButtonClick()
    {
        if( isTransitioning )
        {
            return;
        }

        if(isSettingsExtended)
        {
            SoundManager.PlaySound(AudioTypes.ButtonClick, 1.5f);
            RetractSettings();
        }
        else
        {
            SoundManager.PlaySound(AudioTypes.ButtonClick, 2f);
            ExtendSettings();
        }
    }

    /// <summary>
    /// Invoke finds this method and DisableButtons by name string. If either is renamed without
    /// changing its string, isTransitioning stays true and every later settings click is ignored.
    /// </summary>
    private void EnableButtons()
    {
        isTransitioning = false;
        isSettingsExtended = true;

        hapticButton.interactable = true;
        soundButton.interactable = true;
        restorePurchasesButton.interactable = true;
        consentButton.interactable = true;
    }

    private void DisableButtons()
    {
        isTransitioning = false;
        isSettingsExtended = false;
    }

    private void ExtendSettings()
    {
        isTransitioning = true;

        float animDur = 0.25f;
        // With animDur 0.25 each step is 0.0625 s. The buttons grow in turn with delays of 0.0625,
        // 0.125, 0.1875 and 0.25 s, each tween lasting 0.0625 s, so the consent button finishes at
        // 0.3125 s, after EnableButtons has run at 0.25 s.
        float buttonAnimDelay = animDur/4f;

        // Haptic, sound and restore stay non-interactable until this call, so taps on them while
        // they are half-grown do nothing.
        Invoke("EnableButtons", animDur);

        hapticButton.interactable = false;
        hapticButton.transform.DOScale(1f, buttonAnimDelay).SetDelay(buttonAnimDelay).SetEase(Ease.OutBack).Play();

        soundButton.interactable = false;
        soundButton.transform.DOScale(1f, buttonAnimDelay).SetDelay(buttonAnimDelay * 2f).SetEase(Ease.OutBack).Play();

        restorePurchasesButton.interactable = false;
        restorePurchasesButton.transform.DOScale(1f, buttonAnimDelay).SetDelay(buttonAnimDelay * 3f).SetEase(Ease.OutBack).Play();

        consentButton.transform.DOScale(1f, buttonAnimDelay).SetDelay(buttonAnimDelay * 4f).SetEase(Ease.OutBack).Play();

        settingsButton.transform.DORotate(new Vector3(0, 0, -90), animDur, RotateMode.Fast).SetEase(Ease.InOutSine).Play();
    }

    private void RetractSettings()
    {
        isTransitioning = true;

        float animDur = 0.25f;
        float buttonAnimDelay = animDur/4f;

        // Closing reverses the order: the consent button shrinks first (delay 0.0625) and the
        // haptic button last (delay 0.25), down to scale 0 with the InBack ease.
        Invoke("DisableButtons", animDur);

        hapticButton.interactable = false;
        hapticButton.transform.DOScale(0, buttonAnimDelay).SetDelay(buttonAnimDelay * 4).SetEase(Ease.InBack).Play();

        soundButton.interactable = false;
        soundButton.transform.DOScale(0, buttonAnimDelay).SetDelay(buttonAnimDelay * 3f).SetEase(Ease.InBack).Play();

        restorePurchasesButton.interactable = false;
        restorePurchasesButton.transform.DOScale(0, buttonAnimDelay).SetDelay(buttonAnimDelay * 2f).SetEase(Ease.InBack).Play();

        consentButton.transform.DOScale(0, buttonAnimDelay).SetDelay(buttonAnimDelay).SetEase(Ease.InBack).Play();

        settingsButton.transform.DORotate(Vector3.zero, animDur, RotateMode.Fast).SetEase(Ease.InOutSine).Play();
    }

    public void OnHapticButtonClick()
    {
        SoundManager.PlaySound(AudioTypes.ButtonClick, !RubyHapticManager.IsDisabled ? 1.5f : 2); // If it was enabled, sound will be played in low pitch, otherwise high pitch. Thus using ternary statement.

        RubyHapticManager.IsDisabled = !RubyHapticManager.IsDisabled;

        UpdateHapticButton();
    }

    public void OnSoundButtonClick()
    {
        SoundManager.Mute = !SoundManager.Mute;
        SoundManager.PlaySound(AudioTypes.ButtonClick, 2f);

        UpdateSoundButton();
    }

    public void OnRestorePurchasesButtonClick()
    {
        SoundManager.PlaySound(AudioTypes.ButtonClick, 2f);

        RubyFramework.RestorePurchases();
    }

    public void OnConsentButtonClick()
    {
        RubyFramework.ShowGDPRPopup();
    }
}
