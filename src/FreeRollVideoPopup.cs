/*
 * Offers the shop roll three ways: free when FreeRollsManager reports no wait, by rewarded video
 * when an ad is ready, or for rubies. Opening checks ad readiness once, shows or hides the video
 * button to match, and starts a countdown that refreshes the timer label. The free path records
 * the roll time and spins the fixed Rewards wheel. The paid and video paths open the reward roll
 * popup.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Analytics;

public class FreeRollVideoPopup : ParametrisedPopup
{
	public UILabel timer;

	public UILabel description;

	public GameObject videoButton;

	private bool isAdReady;

	/// <summary>
	/// The free roll's fixed eight-slot wheel.
	/// </summary>
	public static readonly ItemGrant[] Rewards = new ItemGrant[]
	{
		new ItemGrant(InventoryItemType.Crystal, 200, false),
		new ItemGrant(InventoryItemType.Ruby, 1, false),
		new ItemGrant(InventoryItemType.Crystal, 100, false),
		new ItemGrant(InventoryItemType.Crystal, 50, false),
		new ItemGrant(InventoryItemType.Ruby, 3, false),
		new ItemGrant(InventoryItemType.Magic_1, 1, false),
		new ItemGrant(InventoryItemType.Magic_2, 1, false),
		new ItemGrant(InventoryItemType.Magic_1, 1, false)
	};

	public override void InitPopup(object arg)
	{
		// Read only here; ClickedWatch relies on this snapshot.
		isAdReady = Advertisement.IsReady("rewardedVideo");
		if (!isAdReady)
		{
			description.text = "You can roll now.. for a small price";
		}
		else
		{
			description.text = "You can watch a video to roll now";
		}
		videoButton.SetActive(isAdReady);
		StartCoroutine(CountRollTimeLeft());
		AnalyticsEvent.AdOffer(true, AdvertisingNetwork.UnityAds, "rewardedVideo");
	}

	/// <summary>
	/// Polls every half second for as long as Unity keeps the coroutine running; a null wait means
	/// the roll is free now.
	/// </summary>
	public IEnumerator CountRollTimeLeft()
	{
		while (true)
		{
			TimeSpan? timeUntilShopFreeRoll = FreeRollsManager.GetTimeUntilShopFreeRoll();
			if (!timeUntilShopFreeRoll.HasValue)
			{
				timer.text = "Now!";
			}
			else
			{
				// Uses total minutes, so a wait of 75 min 30 s shows "75:30" rather than rolling
				// over into hours.
				timer.text = string.Format("{0:00}:{1:00}", (int)timeUntilShopFreeRoll.Value.TotalMinutes, timeUntilShopFreeRoll.Value.Seconds);
			}
			yield return new WaitForSeconds(0.5f);
		}
	}

	public void Close()
	{
		GameWidePopupController.Instance.Hide();
	}

	public void ClickedPay()
	{
		// While the free roll is available, paying is skipped: the hour's wait starts and the fixed
		// eight-slot wheel is spun.
		if (!FreeRollsManager.GetTimeUntilShopFreeRoll().HasValue)
		{
			FreeRollsManager.SetShopFreeRollToNow();
			SpinShieldPopupParams spinParams = new SpinShieldPopupParams(Rewards, delegate
			{
			}, "downArrow");
			GameWidePopupController.Instance.Show("SpinShield", spinParams);
		}
		else
		{
			// Costs 5 rubies; the roll popup opens only through the success callback.
			PurchaseManager.AttemptRubyAction(5, "FreeRoll", delegate
			{
				GameWidePopupController.Instance.Show("RewardRoll");
			});
		}
	}

	public void ClickedWatch()
	{
		// While the roll is free, the video is skipped and the roll popup opens directly.
		if (!FreeRollsManager.GetTimeUntilShopFreeRoll().HasValue)
		{
			GameWidePopupController.Instance.Show("RewardRoll");
		}
		else if (isAdReady)
		{
			AnalyticsEvent.AdStart(true, AdvertisingNetwork.UnityAds, "rewardedVideo");
			Advertisement.Show("rewardedVideo", new ShowOptions
			{
				resultCallback = delegate(ShowResult result)
				{
					// Only a video watched to its end grants the roll.
					if (result != ShowResult.Finished)
						return;
					GameWidePopupController.Instance.Show("RewardRoll");
					AnalyticsEvent.AdComplete(true, AdvertisingNetwork.UnityAds, "rewardedVideo");
				}
			});
		}
	}
}
