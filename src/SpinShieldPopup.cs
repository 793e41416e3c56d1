/*
 * Runs a reward wheel. InitPopup lets the circle prepare the three slots and grants the returned
 * rewards straight away, doubled when SuperiorRewardWheel is owned, and hides all controls.
 * StartRoll spins once; after 3 seconds the roll offers a reroll or only a close button, depending
 * on WasRerolled. After a finished ad, a reroll reopens the popup with the same params object, now
 * marked rerolled, so InitPopup grants again and the second roll ends with Close.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.Advertisements;

public class SpinShieldPopup : ParametrisedPopup
{
	public GameObject buttonsReroll;

	public GameObject buttonsClose;

	public GameObject label;

	public bool alreadyRolled;

	public RewardCircle circle;

	public GameObject VideoInterruptedPopup;
    public TryShowAdPopup TryShowAdPopup;

    private SpinShieldPopupParams _params;

    public override bool ShouldPreventBack
    {
        get
        {
            return true;
        }
    }

    public override void InitPopup(object arg)
	{
        _params = arg as SpinShieldPopupParams;

        ItemGrant[] grants = this.circle.PreInit(
            this._params.LeftSlotIcon,
            this._params.CenterSlotIcon,
            this._params.RightSlotIcon,
            this._params.Rewards);

        foreach(ItemGrant grant in grants)
        {
            bool wheelUpgradeOwned = InventoryManager.HasOwned(UpgradeItemType.SuperiorRewardWheel);
            int amount = grant.Amount;

            if (wheelUpgradeOwned)
            {
                // For example, a grant of 50 becomes 100 with the wheel upgrade.
                amount = amount * 2;
            }

            InventoryManager.GrantItems(grant.ItemType, amount, false);
        }

		this.label.SetActive(false);
		this.buttonsReroll.SetActive(false);
		this.buttonsClose.SetActive(false);

        // Only the first showing reports the ad offer, because a reroll marks the params before
        // reopening.
        if (!this._params.WasRerolled)
        {
            AnalyticsEvent.AdOffer(true, AdvertisingNetwork.UnityAds, "reRollRewards");
        }
	}

	public void StartRoll()
	{
		// Guards against a second spin until Close or a finished reroll ad resets the flag.
		if (this.alreadyRolled)
		{
			return;
		}

		StartCoroutine(this.Roll());
		this.alreadyRolled = true;
	}

	private IEnumerator Roll()
	{
		this.circle.Init(3f);
		// The wait matches the 3-second spin given to circle.Init, so the buttons appear when the
		// wheel stops.
		yield return new WaitForSecondsRealtime(3f);
		this.label.SetActive(!this._params.WasRerolled);
        this.buttonsReroll.SetActive(!this._params.WasRerolled);
        this.buttonsClose.SetActive(this._params.WasRerolled);
		yield break;
	}

	public void Close()
	{
		GameWidePopupController.Instance.Hide();
        // The popup is hidden before the caller's callback runs; the flag is then reset so the
        // next showing can spin.
        this._params.Callback.Invoke();
        this.alreadyRolled = false;
	}

	public void ReRoll()
	{
        this.TryShowAdPopup.Init("reRollRewards", (result) =>
        {
            if (result == ShowResult.Finished)
            {
                // Cleared before Show so the reopened popup can spin again.
                this.alreadyRolled = false;
                this._params.MarkAsReRolled();
                GameWidePopupController.Instance.Show("SpinShield", this._params);
                AnalyticsEvent.AdComplete(true, AdvertisingNetwork.UnityAds, "reRollRewards");
            }
            else
            {
                this.VideoInterruptedPopup.SetActive(true);
                AnalyticsEvent.AdSkip(true, AdvertisingNetwork.UnityAds, "reRollRewards");
            }
        });
	}

	public void HideVideoInterruptedPopup()
	{
		this.VideoInterruptedPopup.SetActive(false);
	}
}
