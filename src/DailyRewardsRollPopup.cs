/*
 * Shows progress through the daily rewards for the given day number and, once hidden, opens the
 * spin wheel with that day's rewards. InitRoll only hides the popup; the spin starts from
 * OnClosed.
 */
using System;
using GameAnalyticsSDK;
using UnityEngine;
using Object = UnityEngine.Object;

public class DailyRewardsRollPopup : ParametrisedPopup
{
	public UISprite[] backgrounds;

	public UISprite[] miniWheels;

	public GameObject[] Ticks;

	public override void InitPopup(object arg)
	{
		// Without an int day number, the display is left unchanged.
		if (arg == null || !(arg is int))
		{
			return;
		}
		int dayNumber = (int)arg;
		// Ticks mark the days before the current one: day 3 ticks entries 0 and 1, and index 2
		// gets the highlight colours below. The loops need at least 7 ticks and 8 wheels and
		// backgrounds.
		for (int i = 0; i < 7; i++)
		{
			Ticks[i].SetActive(i < dayNumber - 1);
		}
		for (int j = 0; j < 8; j++)
		{
			miniWheels[j].color = ((j != dayNumber - 1) ? new Color(0.92f, 0.95f, 0.62f) : new Color(1f, 0.78f, 0f));
		}
		for (int k = 0; k < 8; k++)
		{
			backgrounds[k].color = ((k != dayNumber - 1) ? new Color(0.53f, 0.46f, 0.26f) : new Color(0.66f, 0.52f, 0.15f));
		}
		GameAnalytics.NewDesignEvent("DailyRewardAppeared:" + dayNumber);
	}

	public void InitRoll()
	{
		GameWidePopupController.Instance.Hide();
	}

	private void DoInitRoll()
	{
		ItemGrant[] rewards = DailySpinRewardsManager.RewardsForDay(DailyRewardsManager.DaysPassed);
		SpinShieldPopupParams spinParams = new SpinShieldPopupParams(rewards, delegate
		{
		}, "downArrow");
		GameWidePopupController.Instance.Show("SpinShield", spinParams);
	}

	public override void OnClosed()
	{
		DoInitRoll();
	}
}
