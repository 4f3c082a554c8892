/*
 * Hidden debug panel for overriding the ball count, the level number and the color palette. Start
 * copies the saved override values from UserDataManager into both the private fields and the
 * toggles and inputs. The UI callbacks then change only the private fields, and nothing is stored
 * until OnApplyButtonClick writes every value back and reloads the level. The panel's content
 * stays hidden until the activation button has been clicked more than five times.
 */
using System;
using GarnoNo;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class AdminPanelHandler : RGMonoBehaviour
{
    private bool ballAmountOverride;
    private bool levelOverride;
    private bool colorOverride;
    private int ballAmount = 3;
    private int level;

    [SerializeField]
    private GameObject content;
    [SerializeField]
    private Toggle ballAmountOverrideToggle;
    [SerializeField]
    private Toggle levelNumberOverrideToggle;
    [SerializeField]
    private Toggle colorOverrideToggle;
    [SerializeField]
    private TMP_InputField ballAmountInput;
    [SerializeField]
    private TMP_InputField levelOverrideInput;
    [SerializeField]
    private ColorOverrideHandler colorOverrideHandler;

    private int activationClicks;

    private void Awake()
    {
        // Deactivating here means Start, which loads the saved values, is deferred until something
        // activates this object again.
        gameObject.SetActive(false);
    }

    private void Start()
    {
        content.SetActive(false);
        // Each line sets both the field and its UI control from the same saved value, so they
        // start in agreement.
        ballAmountOverride = ballAmountOverrideToggle.isOn = MonoSingleton<UserDataManager>.Instance.IsBallAmountOverride;
        ballAmountInput.text = (ballAmount = MonoSingleton<UserDataManager>.Instance.BallAmountOverride).ToString();
        levelOverride = levelNumberOverrideToggle.isOn = MonoSingleton<UserDataManager>.Instance.IsLevelOverride;
        levelOverrideInput.text = (level = MonoSingleton<UserDataManager>.Instance.LevelOverride).ToString();
        colorOverride = colorOverrideToggle.isOn = MonoSingleton<UserDataManager>.Instance.IsColorOverride;
    }

    private void Update()
    {
        
    }

    public void OnBallAmountOverrideToggle(bool val)
    {
        ballAmountOverride = val;
    }

    public void OnBallAmountChange(string val)
    {
        int result = 0;

        if (!string.IsNullOrWhiteSpace(val))
        {
            // Text that isn't a whole number in int's range (a lone minus sign) counts as 0.
            int.TryParse(val, out result);
        }

        // Clamps to at least 3, so empty text, "1" or "-5" all give 3, while "7" stays 7.
        ballAmount = Mathf.Max(3, result);
    }

    public void OnLevelOverrideToggle(bool val)
    {
        levelOverride = val;
    }

    public void OnLevelChange(string val)
    {
        int result = 0;

        if (!string.IsNullOrWhiteSpace(val))
        {
            int.TryParse(val, out result);
        }

        // Levels start at 1: empty input, "0" or "-4" give 1, and "12" stays 12.
        level = Mathf.Max(1, result);
    }

    public void OnColorOverrideToggle(bool val)
    {
        colorOverride = val;
    }

    public void OnApplyButtonClick()
    {
        MonoSingleton<UserDataManager>.Instance.IsBallAmountOverride = ballAmountOverride;
        MonoSingleton<UserDataManager>.Instance.BallAmountOverride = ballAmount;
        MonoSingleton<UserDataManager>.Instance.IsLevelOverride = levelOverride;
        MonoSingleton<UserDataManager>.Instance.LevelOverride = level;
        MonoSingleton<UserDataManager>.Instance.IsColorOverride = colorOverride;
        // The palette and dropdown index are read straight from colorOverrideHandler at apply time
        // rather than tracked by a toggle callback.
        MonoSingleton<UserDataManager>.Instance.ColorOverride = colorOverrideHandler.ColorOverridePalette;
        MonoSingleton<UserDataManager>.Instance.ColorOverrideDropdownIndex = colorOverrideHandler.Dropdown.value;
        // Reloading comes last, so the reloaded level can read the overrides just stored.
        MonoSingleton<GameManager>.Instance.ReloadLevel();
    }

    public void OnActivationButtonClick()
    {
        activationClicks++;
        // The counter is never reset, so the content appears on the sixth click and each later
        // click just shows it again.
        if (activationClicks > 5)
        {
            content.SetActive(true);
        }
    }
}
