using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Eight-slot reward wheel under three pointers (left, center, right); PreInit picks the stop and
/// Init only animates the wheel to it.
/// </summary>
public class RewardCircle : MonoBehaviour
{
    /// <summary>
    /// Turns; rewardIcons[i] sits on it i * 45 degrees clockwise from the top.
    /// </summary>
    public Transform wheel;
    public GiftItemIcon[] rewardIcons;

    /// <summary>
    /// The pointers' icons, left, center and right, 45 degrees apart above the wheel.
    /// </summary>
    public UISprite[] slotIcons;

    private int _stop;

    /// <summary>
    /// Returns the reward under each pointer whose slot is used for reward: the stop's neighbours
    /// for the side pointers.
    /// </summary>
    public ItemGrant[] PreInit(SpinRewardSlot left, SpinRewardSlot center, SpinRewardSlot right, ItemGrant[] rewards)
    {
        this._stop = Random.Range(0, rewards.Length);
        this.wheel.localEulerAngles = Vector3.zero;

        for (var i = 0; i < rewards.Length; i++)
        {
            this.rewardIcons[i].Init(rewards[i].ItemType.GetSpriteName(), rewards[i].Amount.ToString());
        }

        var slots = new[] { left, center, right };
        var grants = new List<ItemGrant>();
        for (var i = 0; i < slots.Length; i++)
        {
            this.slotIcons[i].spriteName = slots[i].spriteName;
            this.slotIcons[i].gameObject.SetActive(slots[i].usedForReward);
            if (slots[i].usedForReward)
            {
                grants.Add(rewards[(this._stop + i - 1 + rewards.Length) % rewards.Length]);
            }
        }

        return grants.ToArray();
    }

    /// <summary>
    /// Spins three full turns plus the stop, slowing down, in real time so a paused game still
    /// spins.
    /// </summary>
    public void Init(float seconds)
    {
        GameplayRewardsManager.IncrementProgress(GameplayRewardType.SpinWheel, 1);
        this.StartCoroutine(this.Spin(seconds));
    }

    private IEnumerator Spin(float seconds)
    {
        var target = 3 * 360f + this._stop * 45f;
        for (var t = 0f; t < seconds; t += Time.unscaledDeltaTime)
        {
            var k = 1f - t / seconds;
            this.wheel.localEulerAngles = new Vector3(0f, 0f, target * (1f - k * k * k));
            yield return null;
        }

        this.wheel.localEulerAngles = new Vector3(0f, 0f, target);
    }
}
