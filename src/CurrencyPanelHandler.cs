/*
 * Displays the player's currency in a text label, formatted or abbreviated, and can animate
 * additions. The two-argument OnCurrencyUpdate treats its value as an amount added to
 * shownCurrency and counts the label up to the new total over one second, committing any
 * interrupted animation first. The one-argument overload only formats and writes a number, while
 * shownCurrency keeps the committed total and animatingCurrency the amount still in flight.
 */
using System.Collections;
using GarnoNo;
using GarnoNo.Upgrade;
using TMPro;
using UnityEngine;

public class CurrencyPanelHandler : RGMonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI currencyText;
    [SerializeField]
    private bool willAbbrivate;
    [SerializeField]
    private bool willFormatCurrency;

    private Coroutine currentRoutine;
    private double shownCurrency;
    private double animatingCurrency;

    private void Start()
    {
        OnCurrencyUpdate(MonoSingleton<UserDataManager>.Instance.Currency);
        shownCurrency = MonoSingleton<UserDataManager>.Instance.Currency;
        MonoSingleton<UserDataManager>.Instance.OnCurrencyUpdate += OnCurrencyUpdate;
    }

    private void OnCurrencyUpdate(double currency)
    {
        string currencyString = (willAbbrivate ? RubyExtensionMethods.AbbrivateNum(currency) : currency.ToString(willFormatCurrency ? "N0" : "#"));
        // The "#" format turns 0 into an empty string, so empty or blank text falls back to "0".
        currencyText.text = !string.IsNullOrWhiteSpace(currencyString) ? currencyString : "0";
    }

    private void OnCurrencyUpdate(double currency, bool isInstant)
    {
        // Coroutines cannot run on an inactive object, so updates there are applied at once.
        isInstant = !gameObject.activeInHierarchy ? true : isInstant;

        if (currentRoutine != null)
        {
            StopCoroutine(currentRoutine);
            currentRoutine = null;

            // Commits the interrupted amount: with 100 shown and 50 animating, a new +20 starts
            // from 150 and counts up to 170.
            shownCurrency += animatingCurrency;
        }

        animatingCurrency = currency;

        if (isInstant)
        {
            OnCurrencyUpdate(shownCurrency + currency);
            shownCurrency += animatingCurrency;
        }
        else
        {
            currentRoutine = StartCoroutine(CurrencyUpdateRoutine(currency));
        }
    }

    private void OnDisable()
    {
        if (currentRoutine != null)
        {
            StopCoroutine(currentRoutine);
            currentRoutine = null;

            // A stopped coroutine never reaches its final lines, so the pending amount is
            // committed here instead.
            shownCurrency += animatingCurrency;
        }
    }
    

    private IEnumerator CurrencyUpdateRoutine(double targetCurrency)
    {
        double startCurrency = shownCurrency;
        double endCurrency = shownCurrency + targetCurrency;
        float counter = 0f;
        float targetTime = 1f;

        while (counter < targetTime)
        {
            // TimeManager.DeltaTime drives the one-second count; on the last frame f can pass 1
            // before the loop ends.
            counter += TimeManager.DeltaTime;
            float f = counter / targetTime;
            OnCurrencyUpdate(Helper.Lerp(startCurrency, endCurrency, f));
            yield return null;
        }

        shownCurrency += animatingCurrency;
        OnCurrencyUpdate(shownCurrency);
        currentRoutine = null;
        animatingCurrency = 0;
    }

    private void OnDestroy()
    {
        if (MonoSingleton<UserDataManager>.Instance != null)
        {
            MonoSingleton<UserDataManager>.Instance.OnCurrencyUpdate -= OnCurrencyUpdate;
        }
    }
}
