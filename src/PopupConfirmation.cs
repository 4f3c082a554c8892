using GarnoNo;
using GarnoNo.Popup;
using TMPro;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Base of the purchase confirmation popups (PopupBallConfirmation, PopupPatternConfirmation):
/// shown for one item, its confirm tap spends the item's price in rubies and unlocks it.
/// </summary>
public class PopupConfirmation : PopupBase
{
    // ================================================
    // INSPECTOR VARIABLES
    // ================================================
    [SerializeField] private TextMeshProUGUI priceText;

    // ================================================
    // PRIVATE VARIABLES
    // ================================================
    private int price;
    private UnityAction onUnlock;

    // ================================================
    // PUBLIC FUNCTIONS
    // ================================================
    /// <summary>
    /// The item's price, and what unlocking it does.
    /// </summary>
    public void Init(int price, UnityAction onUnlock)
    {
        this.price = price;
        this.onUnlock = onUnlock;
        priceText.text = price.ToString();
    }

    /// <summary>
    /// Spends nothing and stays open when the rubies don't suffice; currency is rounded as the
    /// items' CanAfford rounds it.
    /// </summary>
    public void OnConfirmButtonTap()
    {
        if (price > Mathf.RoundToInt((float)MonoSingleton<UserDataManager>.Instance.Currency))
        {
            return;
        }

        MonoSingleton<UserDataManager>.Instance.AddCurrency(-price, false);
        onUnlock?.Invoke();
        Close();
    }

    public void OnCancelButtonTap()
    {
        Close();
    }
}
