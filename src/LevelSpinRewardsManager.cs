/*
 * Builds the eight-slot reward list for a level's spin. RewardsForLevel picks the main rewards and
 * a filler range by level id, then a GenerateRewards overload interleaves them with random crystal
 * fillers. Main rewards have isMighty set, apart from the fallback's plain crystals, and fillers
 * never do. Whichever overload runs, the list has eight entries.
 */
using UnityEngine;

public class LevelSpinRewardsManager
{
    /// <summary>
    /// Ids are compared as exact strings such as 2-9, and the first match returns. Any id without
    /// its own branch gets the fallback list at the end.
    /// </summary>
    public static ItemGrant[] RewardsForLevel(string levelId)
    {
        // 1-4 and 1-5 use the same setup, as do 1-6 and 1-7; each call still rolls its own
        // fillers.
        if (levelId == "1-4")
        {
            return GenerateRewards(
                Crystal(100, true),
                Ruby(2),
                1, 3
            );
        }

        if (levelId == "1-5")
        {
            return GenerateRewards(
                Crystal(100, true),
                Ruby(2),
                1, 3
            );
        }

        if (levelId == "1-6")
        {
            return GenerateRewards(
                Crystal(150, true),
                Ruby(2),
                2, 3
            );
        }

        if (levelId == "1-7")
        {
            return GenerateRewards(
                Crystal(150, true),
                Ruby(2),
                2, 3
            );
        }

        // From here on, levels pass three or four main rewards, which selects the longer
        // GenerateRewards overloads and leaves fewer filler slots.
        if (levelId == "1-8")
        {
            return GenerateRewards(
                Crystal(400, true),
                Ruby(4),
                Magic1(2),
                2, 4
            );
        }

        // The two Magic1() calls fill two separate slots with a count of 1 each, rather than one
        // slot with a count of 2.
        if (levelId == "2-9")
        {
            return GenerateRewards(
                Magic1(),
                Magic1(),
                Crystal(500, true),
                3, 4
            );
        }

        if (levelId == "2-10")
        {
            return GenerateRewards(
                Magic1(),
                Magic1(),
                Magic1(2),
                3, 4
            );
        }

        if (levelId == "2-11")
        {
            return GenerateRewards(
                Magic2(),
                Ruby(2),
                Magic1(2),
                4, 6
            );
        }

        if (levelId == "2-12")
        {
            return GenerateRewards(
                Magic2(),
                Magic1(),
                Magic1(2),
                4, 7
            );
        }

        if (levelId == "2-13")
        {
            return GenerateRewards(
                Magic2(),
                Ruby(3),
                Magic2(2),
                4, 8
            );
        }

        if (levelId == "2-14")
        {
            return GenerateRewards(
                Magic3(),
                Magic2(),
                Magic2(2),
                Crystal(500, true),
                5, 8
            );
        }

        if (levelId == "2-15")
        {
            return GenerateRewards(
                Magic3(),
                Magic2(),
                Magic1(2),
                Crystal(600, true),
                5, 9
            );
        }

        if (levelId == "2-16")
        {
            return GenerateRewards(
                Magic4(),
                Ruby(6),
                Magic3(2),
                Crystal(1000, true),
                6, 9
            );
        }

        // World 3 raises the filler range sharply: 10 to 14 gives fillers of 100 to 140 crystals.
        if (levelId == "3-17")
        {
            return GenerateRewards(
                Magic2(),
                Magic2(),
                Crystal(800, true),
                Crystal(1000, true),
                10, 14
            );
        }

        if (levelId == "3-18")
        {
            return GenerateRewards(
                Magic2(),
                Ruby(4),
                Magic2(2),
                Crystal(800, true),
                10, 15
            );
        }

        if (levelId == "3-19")
        {
            return GenerateRewards(
                Magic3(),
                Magic2(),
                Magic1(2),
                Crystal(900, true),
                12, 15
            );
        }

        if (levelId == "3-20")
        {
            return GenerateRewards(
                Magic3(),
                Ruby(4),
                Magic2(2),
                Crystal(900, true),
                12, 17
            );
        }

        if (levelId == "3-21")
        {
            return GenerateRewards(
                Magic3(),
                Magic3(),
                Magic2(2),
                Crystal(1000, true),
                14, 20
            );
        }

        if (levelId == "3-22")
        {
            return GenerateRewards(
                Magic3(),
                Ruby(4),
                Magic3(),
                Crystal(1000, true),
                15, 20
            );
        }

        if (levelId == "3-23")
        {
            return GenerateRewards(
                Magic4(),
                Magic3(),
                Magic3(2),
                Crystal(1200, true),
                17, 20
            );
        }

        if (levelId == "3-24")
        {
            return GenerateRewards(
                Magic5(),
                Ruby(8),
                Magic4(2),
                Crystal(1500, true),
                17, 22
            );
        }

        if (levelId == "4-25")
        {
            return GenerateRewards(
                Magic5(),
                Magic4(),
                Magic3(2),
                Crystal(1500, true),
                20, 25
            );
        }

        if (levelId == "4-26")
        {
            return GenerateRewards(
                Magic4(),
                Ruby(6),
                Magic3(),
                Crystal(1800, true),
                22, 27
            );
        }

        if (levelId == "4-27")
        {
            return GenerateRewards(
                Magic5(),
                Magic4(),
                Magic3(2),
                Crystal(2000, true),
                24, 29
            );
        }

        if (levelId == "4-28")
        {
            return GenerateRewards(
                Magic5(),
                Ruby(6),
                Magic4(),
                Crystal(2200, true),
                25, 30
            );
        }

        if (levelId == "4-29")
        {
            return GenerateRewards(
                Magic5(),
                Magic4(),
                Magic4(2),
                Crystal(2400, true),
                28, 35
            );
        }

        // This is the widest range: each filler is between 300 and 500 crystals, in steps of 10.
        if (levelId == "4-30")
        {
            return GenerateRewards(
                Magic5(2),
                Ruby(10),
                Magic5(2),
                Crystal(2500, true),
                30, 50
            );
        }

        // Fallback list: 50 crystals without isMighty and one ruby, with fillers of 10 or 20
        // crystals, since the range 1 to 2 is rolled.
        return GenerateRewards(
            Crystal(50),
            Ruby(1),
1, 2
        );
    }

    /// <summary>
    /// The two main rewards sit at slots 0 and 4, each followed by three fillers. Every MakeFiller
    /// call rolls on its own, so the six fillers can differ.
    /// </summary>
    static ItemGrant[] GenerateRewards(ItemGrant mainReward1, ItemGrant mainReward2, int minFiller, int maxFiller)
    {
        return new[]
        {
            mainReward1, MakeFiller(minFiller, maxFiller), MakeFiller(minFiller, maxFiller), MakeFiller(minFiller, maxFiller),
            mainReward2, MakeFiller(minFiller, maxFiller), MakeFiller(minFiller, maxFiller), MakeFiller(minFiller, maxFiller),
        };
    }

    /// <summary>
    /// Main rewards go in slots 0, 3 and 5; fillers take slots 1, 2, 4, 6 and 7.
    /// </summary>
    static ItemGrant[] GenerateRewards(ItemGrant mainReward1, ItemGrant mainReward2, ItemGrant mainReward3, int minFiller, int maxFiller)
    {
        return new[]
        {
            mainReward1, MakeFiller(minFiller, maxFiller), MakeFiller(minFiller, maxFiller),
            mainReward2, MakeFiller(minFiller, maxFiller), mainReward3, MakeFiller(minFiller, maxFiller),MakeFiller(minFiller, maxFiller),

        };
    }

    /// <summary>
    /// Main rewards take the even slots 0, 2, 4 and 6, each followed by one filler.
    /// </summary>
    static ItemGrant[] GenerateRewards(ItemGrant mainReward1, ItemGrant mainReward2, ItemGrant mainReward3, ItemGrant mainReward4, int minFiller, int maxFiller)
    {
        return new[]
        {
            mainReward1, MakeFiller(minFiller, maxFiller),
            mainReward2, MakeFiller(minFiller, maxFiller),
            mainReward3, MakeFiller(minFiller, maxFiller),
            mainReward4, MakeFiller(minFiller, maxFiller),
        };
    }

    /// <summary>
    /// isMighty defaults to false, and only the fallback list relies on that; every level branch
    /// passes true.
    /// </summary>
    static ItemGrant Crystal(int count, bool isMighty = false)
    {
        return new ItemGrant(InventoryItemType.Crystal, count, isMighty);
    }

    /// <summary>
    /// Rubies always have isMighty set.
    /// </summary>
    static ItemGrant Ruby(int count)
    {
        return new ItemGrant(InventoryItemType.Ruby, count, true);
    }

    /// <summary>
    /// The multiplier becomes the item count. The five Magic helpers differ only in item type.
    /// </summary>
    static ItemGrant Magic1(int multiplier = 1)
    {
        return new ItemGrant(InventoryItemType.Magic_1, multiplier, true);
    }

    static ItemGrant Magic2(int multiplier = 1)
    {
        return new ItemGrant(InventoryItemType.Magic_2, multiplier, true);
    }

    static ItemGrant Magic3(int multiplier = 1)
    {
        return new ItemGrant(InventoryItemType.Magic_3, multiplier, true);
    }

    static ItemGrant Magic4(int multiplier = 1)
    {
        return new ItemGrant(InventoryItemType.Magic_4, multiplier, true);
    }

    static ItemGrant Magic5(int multiplier = 1)
    {
        return new ItemGrant(InventoryItemType.Magic_5, multiplier, true);
    }

    static ItemGrant MakeFiller(int minFiller, int maxFiller)
    {
        // Unity's integer Random.Range leaves out the max, hence the +1 so that maxFiller itself
        // can be rolled. For example, 4 to 7 yields 40, 50, 60 or 70 crystals.
        return new ItemGrant(InventoryItemType.Crystal, Random.Range(minFiller, maxFiller+1) * 10, false);
    }
}
