/// <summary>
/// A permanent upgrade (a guardian or a Superior upgrade) bought with items already owned.
/// </summary>
public class VirtualPurchaseUpgrade : BasePurchaseEntity
{
    public UpgradeItemType Grant { get; private set; }

    public VirtualPurchaseUpgrade(string name, string description, string iconName, UpgradeItemType grant, params BaseItemCost[] prices)
        : base(name, description, iconName, prices)
    {
        Grant = grant;
    }
}
