/*
 * Describes a tiered achievement as a type plus target counts, and derives its live state from the
 * saved progress and claimed level read through GameplayRewardsManager. Each
 * GameplayRewardProgress is a snapshot taken when it is built and does not track later changes.
 */
using System.Linq;

public class GameplayReward
{
    public enum State { Done, Unclaimed, Progressing}

    public GameplayRewardType type;
    public string description;
    public string progressPrefix;
    public int[] targets;

    public GameplayReward(GameplayRewardType type, string progressPrefix, string description, int[] targets)
    {
        this.type = type;
        this.description = description;
        this.progressPrefix = progressPrefix;
        this.targets = targets;
    }
}

public struct GameplayRewardProgress
{
    public GameplayReward.State state;
    public GameplayReward meta;
    /// <summary>
    /// Index into meta.targets of the last claimed tier; -1 means no tier has been claimed yet.
    /// </summary>
    public int claimedLevel;
    public int start;
    public int current;
    public int target;

    public GameplayRewardProgress(GameplayReward meta)
    {
        this.meta = meta;
        claimedLevel = GameplayRewardsManager.GetLevelClaimed(meta.type);
        current = GameplayRewardsManager.GetProgress(meta.type);
        // With targets {1, 4, 9, 12} and claimedLevel 1, progress runs from 4 to 9. Once the last
        // index, 3, is claimed, target stays at 12 and the state is Done whatever current is.
        start = claimedLevel == -1 ? 0 : meta.targets[claimedLevel];
        target = claimedLevel >= meta.targets.Length - 1 ? meta.targets.Last() : meta.targets[claimedLevel + 1];

        if (claimedLevel >= meta.targets.Length - 1)
        {
            state = GameplayReward.State.Done;
        }
        else if (current >= target)
        {
            state = GameplayReward.State.Unclaimed;
        }
        else
        {
            state = GameplayReward.State.Progressing;
        }
    }
}
