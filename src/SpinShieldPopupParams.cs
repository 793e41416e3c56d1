/*
 * Holds the arguments for SpinShieldPopup: the rewards, the three slot icons, a callback and a
 * one-way reroll flag. The same instance is passed back on reroll, so WasRerolled carries into the
 * next InitPopup.
 */
using System;
using UnityEngine;

public class SpinShieldPopupParams
{
    public Action Callback { get; private set; }

    public ItemGrant[] Rewards { get; private set; }

    public SpinRewardSlot LeftSlotIcon { get; private set; }

    public SpinRewardSlot CenterSlotIcon { get; private set; }

    public SpinRewardSlot RightSlotIcon { get; private set; }

    public bool WasRerolled { get; private set; }

    /// <summary>
    /// Shared setup for both public constructors; every new instance starts as not rerolled.
    /// </summary>
    private SpinShieldPopupParams(ItemGrant[] rewards, Action callback)
    {
        this.Callback = callback;
        this.Rewards = rewards;
        this.WasRerolled = false;
    }

    /// <summary>
    /// Single-icon form: only the centre slot is used, and both side slots are unused with empty
    /// sprites.
    /// </summary>
    public SpinShieldPopupParams(ItemGrant[] rewards, Action callback, string centerSlotIcon) : this(rewards, callback)
    {
        this.LeftSlotIcon = new SpinRewardSlot(false, string.Empty);
        this.CenterSlotIcon = new SpinRewardSlot(true, centerSlotIcon);
        this.RightSlotIcon = new SpinRewardSlot(false, string.Empty);
    }

    public SpinShieldPopupParams(ItemGrant[] rewards, Action callback, SpinRewardSlot leftSlot, SpinRewardSlot centerSlot, SpinRewardSlot rightSlot) : this(rewards, callback)
    {
        this.LeftSlotIcon = leftSlot;
        this.CenterSlotIcon = centerSlot;
        this.RightSlotIcon = rightSlot;
    }

    /// <summary>
    /// There is no way to clear the flag, so an instance can be rerolled only once.
    /// </summary>
    public void MarkAsReRolled()
    {
        this.WasRerolled = true;
    }
}
