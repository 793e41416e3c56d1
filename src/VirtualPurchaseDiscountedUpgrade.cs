/// <summary>
/// An upgrade at the special offer's lower price; the shop marks it with the offer's timer.
/// </summary>
public class VirtualPurchaseDiscountedUpgrade : VirtualPurchaseUpgrade
{
    public VirtualPurchaseDiscountedUpgrade(string name, string description, string iconName, UpgradeItemType grant, params BaseItemCost[] prices)
        : base(name, description, iconName, grant, prices)
    {
    }
}
