/*
 * Routes in-app purchases through RubyFramework and grants their rewards from a singleton.
 * Purchase shows a loading popup, starts a 30-second timeout and asks the framework to buy. The
 * framework's completion and failure events are subscribed in Awake and removed in OnDestroy. On
 * completion, the product id is mapped to a PurchaseTypes value by its position in the id array,
 * the reward is granted, OnPurchaseComplete is raised and the popup closes. The premium-pack flag
 * is cached on the instance and persisted in PlayerPrefs, while the no-ads flag is read from
 * RubyPremium.
 */
using System;
using System.Collections;
using GarnoNo;
using GarnoNo.Framework;
using GarnoNo.Popup;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Purchasing;

public class PurchaseManager : MonoSingleton<PurchaseManager>
{
    /// <summary>
    /// PlayerPrefs key that holds 1 when the premium pack is owned and 0 otherwise.
    /// </summary>
    private const string isPremiumPackPurchasedKey = "IsPremiumPackPurchased";

    /// <summary>
    /// Reads PlayerPrefs only on the first access per instance and serves the cached field after
    /// that. The setter updates both the cache and PlayerPrefs, so the two stay in step.
    /// </summary>
    public static bool IsPremiumPackPurchased
    {
        get
        {
            if (!Instance.isPremiumPackPurchasedLoaded)
            {
                Instance.isPremiumPackPurchasedLoaded = true;
                Instance.isPremiumPackPurchased = PlayerPrefs.GetInt(isPremiumPackPurchasedKey, 0) == 1;
            }

            return Instance.isPremiumPackPurchased;
        }

        set
        {
            Instance.isPremiumPackPurchased = value;
            PlayerPrefs.SetInt(isPremiumPackPurchasedKey, value ? 1 : 0);
        }
    }

    /// <summary>
    /// Both the no-ads reward and the premium-pack reward call RubyPremium.EnablePremium.
    /// </summary>
    public static bool IsNoAdsPurchased => GarnoNo.Framework.IAP.RubyPremium.IsPremium;

    /// <summary>
    /// Order matters: element i is the id of (PurchaseTypes)i. GetType and GetId both rely on this,
    /// so the id at index 1 maps to (PurchaseTypes)1 and back again.
    /// </summary>
    private static readonly string[] purchaseIds =
    {
        "com.garnono.pixelshot.removeads",
        "com.garnono.pixelshot.hearts10",
        "com.garnono.pixelshot.bundlepack"
    };

    bool isPremiumPackPurchasedLoaded;
    bool isPremiumPackPurchased;
    PopupLoading loadingPopup;

    // ================================================
    // PUBLIC EVENTS
    // ================================================
    public UnityAction<PurchaseTypes> OnPurchaseComplete;

    void Awake()
    {
        AddPurchaseEvents();
    }

    void OnDestroy()
    {
        RemovePurchaseEvents();
    }

    void AddPurchaseEvents()
    {
        RubyFramework.OnPurchaseComplete += IapService_OnPurchaseComplete;
        RubyFramework.OnPurchaseFailure += IapService_OnPurchaseFailure;
    }

    void RemovePurchaseEvents()
    {
        RubyFramework.OnPurchaseComplete -= IapService_OnPurchaseComplete;
        RubyFramework.OnPurchaseFailure -= IapService_OnPurchaseFailure;
    }

    /// <summary>
    /// Restored purchases still go through RewardPurchase. The no-ads and premium rewards skip
    /// themselves when already owned, but RewardHearts10 has no such check.
    /// </summary>
    void IapService_OnPurchaseComplete(string id, bool isRestored)
    {
        // Throws for an id that is not in purchaseIds, so for such an id no reward is given and
        // the popup is not hidden here.
        var type = PurchaseManager.GetType(id);

        // Reward player; the reward raises the purchase success event
        RewardPurchase(type);

        // Restored purchases are rewarded but not sent to purchase tracking.
        if (isRestored)
            return;

        switch (type)
        {
            case PurchaseTypes.NoAds:
                RubyFramework.TrackPurchaseEvent("emkoex", id);
                break;
            case PurchaseTypes.Hearts10:
                RubyFramework.TrackPurchaseEvent("ww5ftm", id);
                break;
            case PurchaseTypes.PremiumPack:
                RubyFramework.TrackPurchaseEvent("tb573z", id);
                break;
        }
    }

    /// <summary>
    /// Failure only logs and closes the loading popup. OnPurchaseComplete is not raised.
    /// </summary>
    void IapService_OnPurchaseFailure(string id, PurchaseFailureReason reason)
    {
        RubyLog.LogW("Purchase Failure", string.Format("Purchase of product ID: {0} failsed because: {1}", id, reason));
        HideLoadingScreen();
    }

    /// <summary>
    /// Linear search whose match index becomes the enum value. An unknown or null id matches
    /// nothing and throws.
    /// </summary>
    public static PurchaseTypes GetType(string id)
    {
        var index = -1;

        for (int i = 0; i < purchaseIds.Length; i++)
        {
            var purchaseId = purchaseIds[i];
            if (purchaseId == id)
            {
                index = i;
                break;
            }
        }

        if (index == -1)
            throw new Exception("Unknown IAP ID: " + id);

        return (PurchaseTypes)index;
    }

    public static string GetPriceTextOfProduct(PurchaseTypes type)
    {
        var id = GetId(type);
        return RubyFramework.GetLocalizedProductPriceString(id);
    }

    public static float GetPriceOfProduct(PurchaseTypes type)
    {
        var id = GetId(type);
        return RubyFramework.GetLocalizedProductPrice(id);
    }

    /// <summary>
    /// A null, empty or whitespace currency code falls back to "USD" before being turned into a
    /// symbol.
    /// </summary>
    public static string GetCurrencySymbolOfProduct(PurchaseTypes type)
    {
        var id = GetId(type);
        var code = RubyFramework.GetLocalizedCurrencyCode(id);
        code = !string.IsNullOrWhiteSpace(code) ? code : "USD";
        return code.ToCurrencySymbol();
    }

    /// <summary>
    /// No range check: a PurchaseTypes value outside the array's length throws
    /// IndexOutOfRangeException.
    /// </summary>
    public static string GetId(PurchaseTypes type)
    {
        return purchaseIds[(int)type];
    }

    public static void Purchase(PurchaseTypes type)
    {
        // The popup is shown before the store call so it is up while the purchase runs. The
        // completion event, the failure event or the 30-second timeout closes it.
        Instance.ShowLoadingScreen();
        var id = GetId(type);
        // Open purchase popup
        RubyFramework.Purchase(id);
    }

    void ShowLoadingScreen()
    {
        // The reference is kept so HideLoadingScreen can close this popup later.
        loadingPopup = PopupManager.Instance.Show<PopupLoading>();
        StartCoroutine(LoadingTimeoutRoutine());
    }

    IEnumerator EditorPurchaseSimulationRoutine(PurchaseTypes type)
    {
        // Simulate purchase in editor
        yield return new WaitForSeconds(1f);
        RewardPurchase(type);
    }

    void RewardPurchase(PurchaseTypes type)
    {
        switch (type)
        {
            case PurchaseTypes.NoAds:
                RewardNoAds();
                break;
            case PurchaseTypes.Hearts10:
                RewardHearts10();
                break;
            case PurchaseTypes.PremiumPack:
                RewardPremium();
                break;
        }
    }

    /// <summary>
    /// Caps how long the loading popup stays when neither purchase event arrives.
    /// </summary>
    IEnumerator LoadingTimeoutRoutine()
    {
        yield return new WaitForSeconds(30);
        HideLoadingScreen();
    }

    /// <summary>
    /// The null check makes repeated calls harmless. StopAllCoroutines cancels the pending timeout,
    /// and with it every other coroutine running on this component.
    /// </summary>
    void HideLoadingScreen()
    {
        if (loadingPopup != null)
        {
            loadingPopup.Close(0);
            loadingPopup = null;
        }

        StopAllCoroutines();
    }

    /// <summary>
    /// The flag check grants the premium pack's 1000 currency and 20 hearts only once. The loading
    /// popup is hidden either way.
    /// </summary>
    void RewardPremium()
    {
        if (!IsPremiumPackPurchased)
        {
            GarnoNo.Framework.IAP.RubyPremium.EnablePremium();
            IsPremiumPackPurchased = true;
            UserDataManager.Instance.AddCurrency(1000);
            UserDataManager.Instance.HeartCount += 20;
            OnPurchaseComplete?.Invoke(PurchaseTypes.PremiumPack);
        }

        HideLoadingScreen();
    }

    void RewardNoAds()
    {
        if (!IsNoAdsPurchased)
        {
            GarnoNo.Framework.IAP.RubyPremium.EnablePremium();
            OnPurchaseComplete?.Invoke(PurchaseTypes.NoAds);
        }

        HideLoadingScreen();
    }

    /// <summary>
    /// Each completion adds 10 hearts, with no ownership check.
    /// </summary>
    void RewardHearts10()
    {
        UserDataManager.Instance.HeartCount += 10;
        OnPurchaseComplete?.Invoke(PurchaseTypes.Hearts10);
        HideLoadingScreen();
    }
}
