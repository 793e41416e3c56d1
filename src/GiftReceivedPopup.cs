/*
 * Shows and grants the rewards from a redeemed gift. InitPopup takes a string array whose second
 * entry is the message and whose entries from the third on are reward codes. The same codes are
 * scanned twice: ItemRewards picks out counted items and UpgradeRewards picks out the fixed
 * upgrade codes. Each match is granted at once and given an icon in the grid. The grid is emptied
 * first and scaled last, so its scale depends only on the icons just added.
 */
using System.Linq;
using UnityEngine;

public class GiftReceivedPopup : ParametrisedPopup
{
    public UIGrid grid;
    public UILabel GiftMessage;
    public GiftItemIcon giftItemIconPrefab;

    public override void InitPopup(object arg)
    {
        // Matches the '|'-split reply built by GiftRedeemPopup, where index 1 is the message and
        // the rest are reward codes.
        var args = arg as string[];

        var key = args[0];
        var message = args[1];
        GiftMessage.text = message;

        var giftItems = args.Skip(2).ToArray();
        var itemRewards = ItemRewards(giftItems).ToArray();
        var upgradeRewards = UpgradeRewards(giftItems).ToArray();

        // The loop ends only when childCount reaches zero, so each destroy must detach the child
        // at once; NGUITools.Destroy unparents the object in play mode before destroying it.
        while (grid.transform.childCount > 0)
        {
            NGUITools.Destroy(grid.transform.GetChild(0).gameObject);
        }

        foreach (var reward in itemRewards)
        {
            InventoryManager.GrantItems(reward.ItemType, reward.Amount, true);
            var item = Instantiate(giftItemIconPrefab);
            item.transform.parent = grid.transform;
            item.Init(reward.ItemType.GetSpriteName(), reward.Amount.ToString());
        }

        foreach (var reward in upgradeRewards)
        {
            InventoryManager.GrantOwned(reward);
            var item = Instantiate(giftItemIconPrefab);
            item.transform.parent = grid.transform;
            item.Init(GetSpriteName(reward), string.Empty);
        }

        // Fewer icons are drawn larger. With 5 icons: -0.1667*5 + 2.3333 = 1.5. With 6 icons it is
        // about 1.33. From 8 icons on it is clamped to 1.
        var scale = Mathf.Clamp(-0.16666667f * grid.transform.childCount + 2.3333333f, 1f, 1.5f);
        grid.Reposition();
        grid.transform.localScale = new Vector3(scale, scale, scale);
    }

    public void Close()
    {
        GameWidePopupController.Instance.Hide();
    }

    /// <summary>
    /// Only the three superior upgrades have sprites; any other type gets an empty name.
    /// </summary>
    private string GetSpriteName(UpgradeItemType item)
    {
        switch (item)
        {
        case UpgradeItemType.SuperiorWealth:
            return "shopSpecWealth";
        case UpgradeItemType.SuperiorSupply:
            return "shopSpecSupplies";
        case UpgradeItemType.SuperiorRewardWheel:
            return "shopSpecWheel";
        }

        return string.Empty;
    }

    /// <summary>
    /// Each raw code is compared with three exact strings, so it yields at most one upgrade; item
    /// codes such as "25C" match none and are skipped.
    /// </summary>
    private System.Collections.Generic.IEnumerable<UpgradeItemType> UpgradeRewards(string[] raw)
    {
        foreach (string rawItem in raw)
        {
            if (rawItem == "S1")
            {
                yield return UpgradeItemType.SuperiorWealth;
            }

            if (rawItem == "S2")
            {
                yield return UpgradeItemType.SuperiorSupply;
            }

            if (rawItem == "S3")
            {
                yield return UpgradeItemType.SuperiorRewardWheel;
            }
        }
    }

    private System.Collections.Generic.IEnumerable<ItemGrant> ItemRewards(string[] raw)
    {
        foreach (string rawItem in raw)
        {
            var itemGrant = GetItem(rawItem);
            if (itemGrant != null)
            {
                yield return itemGrant;
            }
        }
    }

    /// <summary>
    /// Splits a code into leading digits and a type suffix. For example "25C" gives amount 25 of
    /// Crystal and "3M1" gives 3 of Magic_1.
    /// </summary>
    private ItemGrant GetItem(string raw)
    {
        var amountLength = raw.TakeWhile(char.IsDigit).Count();
        var amountText = raw.Substring(0, amountLength);
        var type = raw.Substring(amountLength);
        int amount;
        // No leading digits, as in "S1", or a number too large for int makes TryParse fail, so the
        // code is not an item.
        if (!int.TryParse(amountText, out amount))
        {
            return null;
        }

        if (type == "C")
        {
            return new ItemGrant(InventoryItemType.Crystal, amount, false);
        }

        if (type == "R")
        {
            return new ItemGrant(InventoryItemType.Ruby, amount, false);
        }

        if (type == "F")
        {
            return new ItemGrant(InventoryItemType.Skill_Fire, amount, false);
        }

        if (type == "I")
        {
            return new ItemGrant(InventoryItemType.Skill_Ice, amount, false);
        }

        if (type == "S")
        {
            return new ItemGrant(InventoryItemType.Skill_Shock, amount, false);
        }

        if (type == "M1")
        {
            return new ItemGrant(InventoryItemType.Magic_1, amount, false);
        }

        if (type == "M2")
        {
            return new ItemGrant(InventoryItemType.Magic_2, amount, false);
        }

        if (type == "M3")
        {
            return new ItemGrant(InventoryItemType.Magic_3, amount, false);
        }

        if (type == "M4")
        {
            return new ItemGrant(InventoryItemType.Magic_4, amount, false);
        }

        if (type == "M5")
        {
            return new ItemGrant(InventoryItemType.Magic_5, amount, false);
        }

        return null;
    }
}
