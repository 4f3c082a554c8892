/*
 * Makes the attached Button non-interactable once the no-ads purchase or the premium pack is
 * owned. It checks at Start and again whenever the PurchaseManager singleton reports a completed
 * NoAds or PremiumPack purchase. Nothing here ever makes the button interactable again.
 */
using GarnoNo;
using GarnoNo.Framework;
using UnityEngine;
using UnityEngine.UI;

public class RemoveAdsButton : RGMonoBehaviour
{
    private Button _button;

    private Button button
    {
        get
        {
            return _button ?? (_button = GetComponent<Button>());
        }
    }

    private void Start()
    {
        RefreshNoAdsButton();
        MonoSingleton<PurchaseManager>.Instance.OnPurchaseComplete += OnPurchaseComplete;
    }

    private void OnDestroy()
    {
        // When the singleton instance is null at teardown, the unsubscribe step is skipped.
        if (MonoSingleton<PurchaseManager>.Instance != null)
        {
            MonoSingleton<PurchaseManager>.Instance.OnPurchaseComplete -= OnPurchaseComplete;
        }
    }

    private void OnPurchaseComplete(PurchaseTypes type)
    {
        if (type == PurchaseTypes.NoAds || type == PurchaseTypes.PremiumPack)
        {
            RefreshNoAdsButton();
        }
    }

    private void RefreshNoAdsButton()
    {
        if (PurchaseManager.IsNoAdsPurchased ||
            PurchaseManager.IsPremiumPackPurchased)
        {
            button.interactable = false;
        }
    }
}
