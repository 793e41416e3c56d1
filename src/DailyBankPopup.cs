/*
 * Grants a ruby bonus each time it opens, then chains to the daily reward popup when it closes.
 */
using UnityEngine;

public class DailyBankPopup : ParametrisedPopup
{
	public UILabel Message;

	public override void InitPopup(object arg)
	{
		int ownedCount = InventoryManager.GetOwnedCount(InventoryItemType.Ruby);
		// Grows with the log of holdings: 1000 owned gives 80, 3000 gives 160, and 0 gives 0,
		// which is raised to 1 below.
		float rawBonus = Mathf.Log((ownedCount + 1000f) / 1000f, 2f) * 80f;
		int rubyBonus = Mathf.RoundToInt(rawBonus);
		if (rubyBonus < 1)
		{
			rubyBonus = 1;
		}
		InventoryManager.GrantItems(InventoryItemType.Ruby, rubyBonus, true);
		Message.text = "Scrambly made some good investments.\nYou get {R}" + rubyBonus;
	}

	public override void OnClosed()
	{
		GameWidePopupController.Instance.Show("DailyReward", DailyRewardsManager.DaysPassed);
	}

	public void Close()
	{
		GameWidePopupController.Instance.Hide();
	}
}
