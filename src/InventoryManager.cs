using System;

/// <summary>
/// Owned item counts and owned upgrades, kept with Easy Save under the enums' numbers, which the
/// enums keep stable.
/// </summary>
public static class InventoryManager
{
    /// <summary>
    /// Raised with the item type and its new count whenever a count changes.
    /// </summary>
    public static event Action<InventoryItemType, int> OnItemCountChanged;

    static string CountKey(InventoryItemType type)
    {
        return "InventoryItemCount" + (int)type;
    }

    static string OwnedKey(UpgradeItemType type)
    {
        return "UpgradeOwned" + (int)type;
    }

    public static int GetOwnedCount(InventoryItemType type)
    {
        return ES.LoadInt(CountKey(type), 0);
    }

    public static bool HasAmount(InventoryItemType type, int amount)
    {
        return GetOwnedCount(type) >= amount;
    }

    public static bool HasOwned(UpgradeItemType type)
    {
        return ES.LoadBool(OwnedKey(type), false);
    }

    public static void GrantOwned(UpgradeItemType type)
    {
        ES.Save(OwnedKey(type), true);
    }

    /// <summary>
    /// external is true for what is bought, exchanged, refunded or given (store, shop, gift codes,
    /// bank); only what is won in play (external false: level rewards, wheels, chests, the first
    /// run's grant) counts toward the EarnCrystals and EarnRubies gameplay rewards.
    /// </summary>
    public static void GrantItems(InventoryItemType type, int amount, bool external = true)
    {
        var count = GetOwnedCount(type) + amount;
        ES.Save(CountKey(type), count);

        if (!external && type == InventoryItemType.Crystal)
            GameplayRewardsManager.IncrementProgress(GameplayRewardType.EarnCrystals, amount);
        if (!external && type == InventoryItemType.Ruby)
            GameplayRewardsManager.IncrementProgress(GameplayRewardType.EarnRubies, amount);

        if (OnItemCountChanged != null)
            OnItemCountChanged(type, count);
    }

    /// <summary>
    /// Removes nothing and returns false when fewer than amount are owned.
    /// </summary>
    public static bool RemoveItems(InventoryItemType type, int amount)
    {
        if (!HasAmount(type, amount))
            return false;

        var count = GetOwnedCount(type) - amount;
        ES.Save(CountKey(type), count);

        if (OnItemCountChanged != null)
            OnItemCountChanged(type, count);
        return true;
    }
}
