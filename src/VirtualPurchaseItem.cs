/// <summary>
/// An amount of an inventory item bought with items already owned.
/// </summary>
public class VirtualPurchaseItem : BasePurchaseEntity
{
    public ItemGrant Grant { get; private set; }

    public VirtualPurchaseItem(string name, string description, string iconName, ItemGrant grant, params BaseItemCost[] prices)
        : base(name, description, iconName, prices)
    {
        Grant = grant;
    }
}
