/// <summary>
/// An amount of one inventory item to hand out; a mighty grant is one of a wheel's main rewards
/// rather than a filler.
/// </summary>
public class ItemGrant
{
    public InventoryItemType ItemType { get; private set; }
    public int Amount { get; private set; }
    public bool IsMighty { get; private set; }

    public ItemGrant(InventoryItemType itemType, int amount, bool isMighty)
    {
        ItemType = itemType;
        Amount = amount;
        IsMighty = isMighty;
    }
}
