/*
 * Drives the settings menu. The settings button toggles sound and haptic buttons that pop in and
 * out with DOTween scale tweens while the settings icon rotates. Each of those buttons flips a
 * persisted flag on SoundManager or RubyHapticManager and swaps its sprite to match the new state.
 * Start syncs the sprites with the current flags, leaves both buttons hidden and closed, and hides
 * the GDPR button.
 */
using DG.Tweening;
using GarnoNo;
using GarnoNo.Haptic;
using UnityEngine;
using UnityEngine.UI;

public class SettingsHandler : RGMonoBehaviour
{
    // ================================================
    // INSPECTOR VARIABLES
    // ================================================
    [SerializeField]
    Sprite soundOnSprite, soundOffSprite, hapticOnSprite, hapticOffSprite;

    [SerializeField]
    Image soundButtonImage, hapticButtonImage;

    [SerializeField]
    GameObject gdprButton;

    [SerializeField]
    RectTransform settingsButtonTransform;

    // ================================================
    // PRIVATE VARIABLES
    // ================================================
    bool isOpen;
    /// <summary>
    /// Length in seconds of each open and close tween.
    /// </summary>
    float animDuration = .2f;

    // ================================================
    // UNITY EVENTS
    // ================================================
    void Start()
    {
        SetDefaultValues();

        gdprButton.SetActive(false);
    }

    // ================================================
    // PUBLIC FUNCTIONS
    // ================================================
    public void OnSettingsButtonTap()
    {
        if (isOpen)
            Hide();
        else
            Show();
    }

    public void OnSoundButtonTap()
    {
        SoundManager.Mute = !SoundManager.Mute;
        // The sprite is chosen by reading Mute back after setting it, so it shows the stored
        // state.
        soundButtonImage.sprite = SoundManager.Mute ? soundOffSprite : soundOnSprite;
        // The click plays after the toggle, so when muting, AudioListener.volume is already 0 and
        // the click is silent.
        SoundManager.PlaySound(AudioTypes.ButtonClick);
    }

    public void OnHapticButtonTap()
    {
        RubyHapticManager.IsDisabled = !RubyHapticManager.IsDisabled;
        // The sprite is picked from the flag's new value, so it always matches the stored state.
        hapticButtonImage.sprite = RubyHapticManager.IsDisabled ? hapticOffSprite : hapticOnSprite;
        SoundManager.PlaySound(AudioTypes.ButtonClick);
    }

    public void OnGDPRButtonTap()
    {
    }

    // ================================================
    // PRIVATE FUNCTIONS
    // ================================================
    void Show()
    {
        isOpen = true;

        // A hide still running would deactivate the buttons when it completes.
        soundButtonImage.transform.DOKill();
        hapticButtonImage.transform.DOKill();
        hapticButtonImage.gameObject.SetActive(true);
        soundButtonImage.gameObject.SetActive(true);
        // Starting from zero scale makes the pop-in begin closed, even when Show interrupts a
        // half-finished hide.
        hapticButtonImage.transform.localScale = Vector3.zero;
        soundButtonImage.transform.localScale = Vector3.zero;

        // DORotate targets absolute angles, so the icon swings between -20 degrees on open and +20
        // degrees on close.
        settingsButtonTransform.DORotate(Vector3.back * 20f, animDuration);
        soundButtonImage.transform.DOScale(Vector3.one, animDuration).SetEase(Ease.OutBack);
        hapticButtonImage.transform.DOScale(Vector3.one, animDuration).SetEase(Ease.OutBack);
        SoundManager.PlaySound(AudioTypes.ButtonClick);
    }

    void Hide()
    {
        isOpen = false;

        // The shrink always starts from full scale, whatever scale the buttons are at.
        hapticButtonImage.transform.localScale = Vector3.one;
        soundButtonImage.transform.localScale = Vector3.one;

        settingsButtonTransform.DORotate(Vector3.forward * 20f, animDuration);
        // Deactivating on completion is why Show must kill these tweens before reopening.
        soundButtonImage.transform.DOScale(Vector3.zero, animDuration).SetEase(Ease.InBack).OnComplete(() => soundButtonImage.gameObject.SetActive(false));
        hapticButtonImage.transform.DOScale(Vector3.zero, animDuration).SetEase(Ease.InBack).OnComplete(() => hapticButtonImage.gameObject.SetActive(false));
        SoundManager.PlaySound(AudioTypes.ButtonClick);
    }

    /// <summary>
    /// Leaves the menu in its closed state, with the buttons inactive at zero scale, matching
    /// isOpen being false.
    /// </summary>
    void SetDefaultValues()
    {
        hapticButtonImage.sprite = RubyHapticManager.IsDisabled ? hapticOffSprite : hapticOnSprite;
        soundButtonImage.sprite = SoundManager.Mute ? soundOffSprite : soundOnSprite;
        isOpen = false;
        hapticButtonImage.transform.localScale = Vector3.zero;
        soundButtonImage.transform.localScale = Vector3.zero;
        hapticButtonImage.gameObject.SetActive(false);
        soundButtonImage.gameObject.SetActive(false);
    }
}
