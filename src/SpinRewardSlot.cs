/*
 * Holds one wheel slot: whether it shows a reward, and its sprite name.
 */
using UnityEngine;

public struct SpinRewardSlot
{
    public bool usedForReward;
    public string spriteName;

    public SpinRewardSlot(bool use, string icon)
    {
        usedForReward = use;
        spriteName = icon;
    }
}
