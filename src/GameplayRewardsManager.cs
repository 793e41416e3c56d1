/*
 * Holds the fixed catalogue of gameplay rewards and saves two values per reward type in ES: a
 * running progress counter and the index of the highest claimed tier. Keys are built from the enum
 * name. Callers add progress and raise the claimed level one tier at a time, and
 * GameplayRewardProgress reads both back to work out each reward's state.
 */
using System.Linq;

public class GameplayRewardsManager
{
    /// <summary>
    /// Each targets array is listed in ascending order; after tier i is claimed, index i + 1 is the
    /// next goal.
    /// </summary>
    public static GameplayReward[] RewardsRepository =
    {
        new GameplayReward(GameplayRewardType.KillAnyEnemy, "Enemies destroyed", "Bring justice to your enemies", new []{ 200, 500, 1200, 3000, 5000, 10000, 25000, 50000, 100000}),
        new GameplayReward(GameplayRewardType.KillBoss, "Bosses obliterated", "Defend against heavy sieges", new []{ 1, 4, 10, 30, 50, 80, 120, 160}),
        new GameplayReward(GameplayRewardType.DealDamage, "Damage dealt", "Deal mad amounts of damage", new []{ 1000, 10000, 40000, 100000, 500000, 3000000, 10000000, 20000000}),
        new GameplayReward(GameplayRewardType.EarnCrystals, "Crystals earned", "Get awfully rich", new []{ 1000, 5000, 15000, 30000, 50000, 80000, 120000, 150000, 200000}),
        new GameplayReward(GameplayRewardType.EarnRubies, "Rubies earned", "Find your way to luxury", new []{ 20, 60, 150, 300, 600, 1000}),
        new GameplayReward(GameplayRewardType.UseElemental, "Elemental skills used", "Show them a power of nature", new []{ 1, 5, 15, 30, 100, 300, 1000}),
        new GameplayReward(GameplayRewardType.ImproveSkills, "Skills improved", "Learn new tricks", new []{ 1, 10, 30, 60, 100, 150}),
        new GameplayReward(GameplayRewardType.HireGuardianSpirit, "Forest Spirits hired", "Get powerful friends", new []{ 1, 4, 9, 12}),
        new GameplayReward(GameplayRewardType.SpinWheel, "Reward wheels spin", "Spin that shield", new []{ 8, 20, 40, 80, 140, 250, 400, 600, 900, 1200}),
        new GameplayReward(GameplayRewardType.UnlockWorld, "Territories unlocked", "Unlock new territories", new []{ 1, 2, 3}),
    };

    private static string GameplayRewardItemsNeedClaimingKey = "GameplayRewardItemsNeedClaiming";

    private static string GameplayRewardProgressKeyByType(GameplayRewardType type)
    {
        // The key embeds the enum member's name, so renaming a member points it at a different
        // saved value.
        return string.Format("GameplayRewardProgress{0}", type.ToString());
    }

    private static string GameplayRewardLevelClaimedKeyByType(GameplayRewardType type)
    {
        return string.Format("GameplayRewardLevelClaimed{0}", type.ToString());
    }

    public static int GetProgress(GameplayRewardType type)
    {
        return ES.LoadInt(GameplayRewardProgressKeyByType(type), 0);
    }

    public static int GetLevelClaimed(GameplayRewardType type)
    {
        // -1 marks that nothing has been claimed, so the first IncrementLevelClaimed stores 0, the
        // first tier.
        return ES.LoadInt(GameplayRewardLevelClaimedKeyByType(type), -1);
    }

    public static void IncrementProgress(GameplayRewardType type, int amount)
    {
        var old = GetProgress(type);
        var key = GameplayRewardProgressKeyByType(type);

        // For example, 195 saved kills plus 10 stores 205, passing KillAnyEnemy's first target of
        // 200.
        ES.Save(key, old + amount);
    }

    public static void IncrementLevelClaimed(GameplayRewardType type)
    {
        var old = GetLevelClaimed(type);
        var key = GameplayRewardLevelClaimedKeyByType(type);
        // Moves up one tier without checking progress; the Unclaimed state in
        // GameplayRewardProgress is what shows a tier is ready.
        ES.Save(key, old + 1);
    }

    public static GameplayRewardProgress[] GetAllRewardsProgress()
    {
        // Builds fresh snapshots, each reading two ES values per reward, so results match the
        // latest saved values.
        return RewardsRepository.Select(x => new GameplayRewardProgress(x)).ToArray();
    }

    public static bool HasUnclaimed()
    {
        // Select is lazy, so Any stops building snapshots at the first Unclaimed reward.
        return RewardsRepository.Select(x => new GameplayRewardProgress(x))
            .Any(x => x.state == GameplayReward.State.Unclaimed);
    }
}
