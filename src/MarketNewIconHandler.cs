/*
 * Shows this object only while the market reports that something is affordable. It rechecks on
 * each currency update and unsubscribes when destroyed.
 */
using System;
using GarnoNo;
using UnityEngine;
using UnityEngine.Purchasing;
using Random = UnityEngine.Random;

public class MarketNewIconHandler : RGMonoBehaviour 
{
    private void Start()
    {
        var userDataManager = UserDataManager.Instance;

        userDataManager.OnCurrencyUpdate += OnCurrencyUpdate;
        // The first call sets the visibility at once, because the handler ignores both arguments.
        OnCurrencyUpdate(0, true);
    }

    private void OnCurrencyUpdate(Double currency, bool isInstant){
        gameObject.SetActive(MarketManager.Instance.CanAffordAnything);
    }

    private void OnDestroy() {

        if (UserDataManager.Instance != null)
        {
            var userDataManager = UserDataManager.Instance;

            userDataManager.OnCurrencyUpdate -= OnCurrencyUpdate;
        }
    }
}
