/*
 * Shows one enchantment offer built from the purchase item passed in and, once the purchase
 * succeeds, counts it and refreshes the screen.
 */
using GameAnalyticsSDK;
using UnityEngine;

public class BuyEnchantmentPopup : ParametrisedPopup
{
	public UISprite Icon;

	public UILabel Name;

	public UILabel Price;

	private BuyEnchantmentParams _params;

	public override void InitPopup(object arg)
	{
		_params = arg as BuyEnchantmentParams;
		Price.text = _params.purchaseItem.PricesToString();
		Icon.spriteName = _params.purchaseItem.IconName;
		Name.text = _params.purchaseItem.Name;
	}

	public void Close()
	{
		GameWidePopupController.Instance.Hide();
	}

	public void Buy()
	{
		string analyticsName = "Enchantment:" + _params.purchaseItem.Grant.ItemType;
		PurchaseManager.AttemptBuy(_params.purchaseItem, analyticsName, delegate
		{
			// Runs only after a successful buy; the stored count under boughtTimesKey defaults to
			// 0, so the first purchase saves 1.
			int boughtTimes = ES.LoadInt(_params.boughtTimesKey, 0);
			ES.Save(_params.boughtTimesKey, boughtTimes + 1);
			Close();
			ScreenManager.Instance.Reload();
			GameAnalytics.NewDesignEvent("PurchaseFinished:" + analyticsName);
		});
	}
}
