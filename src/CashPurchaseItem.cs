using UnityEngine.Purchasing;

/// <summary>
/// A store product bought with real money; Id is Purchaser's product id. It has no item prices:
/// the store sets its price.
/// </summary>
public class CashPurchaseItem : BasePurchaseEntity
{
    public string Id { get; private set; }
    public ItemGrant Grant { get; private set; }

    public CashPurchaseItem(string name, string description, string iconName, string id, ItemGrant grant)
        : base(name, description, iconName, new BaseItemCost[0])
    {
        Id = id;
        Grant = grant;
    }

    /// <summary>
    /// The store's localized price once products are fetched, else "Buy".
    /// </summary>
    public override string PricesToString()
    {
        ProductMetadata product;
        if (Purchaser.Instance.HasFetchedProduct && Purchaser.Instance.FetchedProducts.TryGetValue(Id, out product))
            return product.localizedPriceString;
        return "Buy";
    }
}
