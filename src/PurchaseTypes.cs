/// <summary>
/// In-app products, in the order of PurchaseManager's product id list.
/// </summary>
public enum PurchaseTypes
{
    NoAds,
    Hearts10,
    PremiumPack
}
