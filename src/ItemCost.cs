/// <summary>
/// A price in one inventory item. ToString gives the label text: the currency token the labels
/// use ({TC} crystals, {R} rubies, {M1} to {M5} magic items) followed by the amount.
/// </summary>
public class BaseItemCost
{
    public InventoryItemType ItemType { get; private set; }
    public int Amount { get; private set; }

    protected BaseItemCost(InventoryItemType itemType, int amount)
    {
        ItemType = itemType;
        Amount = amount;
    }

    public override string ToString()
    {
        if (ItemType == InventoryItemType.Crystal)
            return "{TC}" + Amount;
        if (ItemType == InventoryItemType.Ruby)
            return "{R}" + Amount;
        return "{M" + (ItemType - InventoryItemType.Magic_1 + 1) + "}" + Amount;
    }
}

public class ItemCost : BaseItemCost
{
    public ItemCost(InventoryItemType itemType, int amount) : base(itemType, amount)
    {
    }
}
