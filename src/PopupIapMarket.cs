/*
 * Runs the in-app purchase store popup. Init subscribes to purchase completion, fills in store
 * prices and disables items already owned. The button handlers start purchases or a rewarded
 * video, and each completed purchase runs the matching refresh methods again. Close removes the
 * subscription before the base close, so Init and Close work as a pair.
 */
using GarnoNo.Framework;
using GarnoNo;
using GarnoNo.Popup;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;

public class PopupIapMarket : PopupBase
{
	[SerializeField]
	private Button noAdsButton;
	[SerializeField]
	private Button premiumPackButton;

	[SerializeField]
	private TextMeshProUGUI noAdsPriceText;
	[SerializeField]
	private TextMeshProUGUI hearts10PriceText;
	[SerializeField]
	private TextMeshProUGUI premiumBuyNowText;
	[SerializeField]
	private TextMeshProUGUI premiumPriceText;
	[SerializeField]
	private TextMeshProUGUI premiumBeforePriceText;     

	/// <summary>
	/// Tween on the premium buy button; it is killed once the pack is owned so the button stops
	/// animating.
	/// </summary>
	[SerializeField]
	private DOTweenAnimation buyButtonAnimation;

	public void Init()
	{
		PurchaseManager.Instance.OnPurchaseComplete += OnPurchaseComplete;

		// Prices are set first because RefreshPrices writes noAdsPriceText, which
		// RefreshNoAdsButton may then replace with "PURCHASED"; in the reverse order an owned item
		// would show its price.
		RefreshPrices();
		RefreshNoAdsButton();
		RefreshPremiumPackButton();
	}

	public override void Show(float animationDuration = 0.25f)
	{
		base.Show(animationDuration);

		SoundManager.PlaySound(AudioTypes.WooshSmall, 1.5f, 60);
	}

	private void OnPurchaseComplete(PurchaseTypes type)
	{
		switch (type)
		{
			case PurchaseTypes.NoAds:
				RefreshNoAdsButton();
				break;

			// Owning the premium pack also counts as owning no-ads, so both buttons are refreshed.
			case PurchaseTypes.PremiumPack:
				RefreshNoAdsButton();
				RefreshPremiumPackButton();
				break;
		}
	}

	/// <summary>
	/// This only ever disables the button; it never turns it back on when neither purchase is
	/// recorded.
	/// </summary>
	private void RefreshNoAdsButton()
	{
		bool isPurchased = PurchaseManager.IsNoAdsPurchased || PurchaseManager.IsPremiumPackPurchased;

		if (isPurchased)
		{
			noAdsButton.interactable = false;
			noAdsPriceText.text = "PURCHASED";
		}
	}

	private void RefreshPrices()
	{
		noAdsPriceText.text = PurchaseManager.GetPriceTextOfProduct(PurchaseTypes.NoAds);
		hearts10PriceText.text = PurchaseManager.GetPriceTextOfProduct(PurchaseTypes.Hearts10);
		premiumPriceText.text = PurchaseManager.GetPriceTextOfProduct(PurchaseTypes.PremiumPack);

		float priceOfPremium = PurchaseManager.GetPriceOfProduct(PurchaseTypes.PremiumPack);
		string symPriceOfPremium = PurchaseManager.GetCurrencySymbolOfProduct(PurchaseTypes.PremiumPack);
		// The struck-through "before" price is the premium price times 3.7 with two decimals: 0.99
		// gives 3.663, shown as the currency symbol followed by <s>3.66.
		premiumBeforePriceText.text = symPriceOfPremium + string.Format("<s>{0}", (priceOfPremium * 3.7f).ToString("F2"));
	}

	private void RefreshPremiumPackButton()
	{
		bool isPurchased = PurchaseManager.IsPremiumPackPurchased;
		if (isPurchased)
		{
			premiumPackButton.interactable = false;
			premiumBuyNowText.text = "PURCHASED";
			buyButtonAnimation.DOKill();
		}
	}

	public void OnCloseButtonPress()
	{
		SoundManager.PlaySound(AudioTypes.ButtonClick, 1.5f, 60);

		Close();
	}

	public void OnPremiumBuyButtonClick()
	{
		PurchaseManager.Purchase(PurchaseTypes.PremiumPack);
		SoundManager.PlaySound(AudioTypes.ButtonClick, 2f, 60);
	}

	public void OnNoAdsButtonClick()
	{
		PurchaseManager.Purchase(PurchaseTypes.NoAds);
		SoundManager.PlaySound(AudioTypes.ButtonClick, 2f, 60);
	}

	public void OnHeartsButtonClick()
	{
		PurchaseManager.Purchase(PurchaseTypes.Hearts10);
		SoundManager.PlaySound(AudioTypes.ButtonClick, 2f, 60);
	}

	public void OnRubyButtonClick()
	{
		SoundManager.PlaySound(AudioTypes.ButtonClick, 2f, 60);
		// Rubies are granted only when the callback reports true; any other result gives nothing.
		RubyFramework.ShowRewardedVideo((result) =>
		{
			if (result == true)
			{
				RewardRubies();

				RubyFramework.TrackCustomEvent("2xzh60");
			}
		});
	}

	private void RewardRubies()
	{
		UserDataManager.Instance.AddCurrency(75, false);
	}

	public override void Close(float delay = 0)
	{
		// Unsubscribing before the base close means a closed popup no longer reacts to later
		// purchases.
		PurchaseManager.Instance.OnPurchaseComplete -= OnPurchaseComplete;
		base.Close(delay);
	}
}
