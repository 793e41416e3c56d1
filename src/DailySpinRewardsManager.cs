/*
 * Builds the eight reward slots shown for a given day: fixed main rewards interleaved with crystal
 * filler rolled on each call. Days 1 to 7 each have their own set, every day after 7 shares one
 * set, and 0 or below gets a small default.
 */
using System;


public class DailySpinRewardsManager
{
    /// <summary>
    /// The table is chosen by day alone; each call rolls new filler and random picks, so two calls
    /// for the same day can differ.
    /// </summary>
    public static ItemGrant[] RewardsForDay(int day)
    {
        // Filler bounds are in hundreds of crystals, so day 1 fills with 100 or 200 and day 6 with
        // 5000 to 8000.
        if (day == 1)
            return GenerateRewards(Crystal(500, true), Crystal(300, true), 1,2);
        else if (day == 2)
            return GenerateRewards(Crystal(600, true), Ruby(5), 1, 3);
        else if (day == 3)
            return GenerateRewards(Crystal(700, true), Magic2(), 2, 4);
        else if (day == 4)
            return GenerateRewards(Crystal(800, true), RandomElemental(), 3, 5);
        else if (day == 5)
            return GenerateRewards(Crystal(1000, true), Ruby(15), Magic3(), Magic4(), 4, 7);
        else if (day == 6)
            return GenerateRewards(Crystal(1200, true), Ruby(15), RandomElemental(), Magic4(), 50, 80);
        else if (day == 7)
            return GenerateRewards(Crystal(1400, true), Ruby(15), Magic4(), Magic5(), 60, 90);
        else if(day > 7)
            return GenerateRewards(Crystal(2000, true), Ruby(20), Ruby(10), RandomHighMagic(), 120, 150);
        else
            return GenerateRewards(Crystal(50, true), Ruby(1), 1, 2);
    }

    /// <summary>
    /// Main rewards take slots 0 and 4; the other six are filler, each rolled separately.
    /// </summary>
    static ItemGrant[] GenerateRewards(ItemGrant mainReward1, ItemGrant mainReward2, int minFiller, int maxFiller)
    {
        return new[] { mainReward1, MakeFiller(minFiller, maxFiller), MakeFiller(minFiller, maxFiller), MakeFiller(minFiller, maxFiller), mainReward2, MakeFiller(minFiller, maxFiller), MakeFiller(minFiller, maxFiller), MakeFiller(minFiller, maxFiller) };
    }

    /// <summary>
    /// Main rewards take the even slots 0, 2, 4 and 6, with filler between them.
    /// </summary>
    static ItemGrant[] GenerateRewards(ItemGrant mainReward1, ItemGrant mainReward2, ItemGrant mainReward3, ItemGrant mainReward4, int minFiller, int maxFiller)
    {
        return new[] { mainReward1, MakeFiller(minFiller, maxFiller), mainReward2, MakeFiller(minFiller, maxFiller), mainReward3, MakeFiller(minFiller, maxFiller), mainReward4, MakeFiller(minFiller, maxFiller) };
    }

    static ItemGrant Crystal(int count, bool isMighty)
    {
        return new ItemGrant(InventoryItemType.Crystal, count, isMighty);
    }

    /// <summary>
    /// Rubies are built with the flag set, like every main reward here; only filler clears it.
    /// </summary>
    static ItemGrant Ruby(int count)
    {
        return new ItemGrant(InventoryItemType.Ruby, count, true);
    }

    static ItemGrant Magic1()
    {
        return new ItemGrant(InventoryItemType.Magic_1, 3, true);
    }

    static ItemGrant Magic2()
    {
        return new ItemGrant(InventoryItemType.Magic_2, 3, true);
    }

    static ItemGrant Magic3()
    {
        return new ItemGrant(InventoryItemType.Magic_3, 3, true);
    }

    static ItemGrant Magic4()
    {
        return new ItemGrant(InventoryItemType.Magic_4, 3, true);
    }

    static ItemGrant Magic5()
    {
        return new ItemGrant(InventoryItemType.Magic_5, 3, true);
    }

    /// <summary>
    /// Each of the three picks is equally likely; the Magic_5 pick gives 3 instead of 4.
    /// </summary>
    static ItemGrant RandomHighMagic()
    {
        var rnd = UnityEngine.Random.Range(0,3);
        if (rnd == 0)
            return new ItemGrant(InventoryItemType.Magic_3, 4, true);
        else if(rnd == 1)
            return new ItemGrant(InventoryItemType.Magic_4, 4, true);
        else if (rnd == 2)
            return new ItemGrant(InventoryItemType.Magic_5, 3, true);

        return new ItemGrant(InventoryItemType.Magic_3, 4, true);
    }

    static ItemGrant RandomElemental()
    {
        // Equal thirds among the three elemental skills, 2 of each.
        var rnd = UnityEngine.Random.Range(0, 3);
        if (rnd == 0)
            return new ItemGrant(InventoryItemType.Skill_Fire, 2, true);
        else if (rnd == 1)
            return new ItemGrant(InventoryItemType.Skill_Ice, 2, true);
        else if (rnd == 2)
            return new ItemGrant(InventoryItemType.Skill_Shock, 2, true);
        return new ItemGrant(InventoryItemType.Skill_Fire, 2, true);
    }

    static ItemGrant MakeFiller(int minFiller, int maxFiller)
    {
        // The integer Range excludes its maximum, hence the + 1; bounds 1 and 2 give 100 or 200.
        return new ItemGrant(InventoryItemType.Crystal, UnityEngine.Random.Range(minFiller, maxFiller + 1) * 100, false);
    }
}
