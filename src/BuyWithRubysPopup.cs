/*
 * Lets the player cover missing purchase currencies with rubies. Buy compares the ruby price with
 * the balance and either exchanges at once or passes the shortfall to the out-of-rubies popup,
 * with MakeExchangedPurchase as its follow-up. The exchange tops up each cost and then hands
 * control to the caller's callback.
 */
using System;
using System.Collections.Generic;
using GameAnalyticsSDK;
using UnityEngine;

public class BuyWithRubysParams
{
	public IEnumerable<BaseItemCost> Prices;

	public int exchangePrice;

	public string analyticsName;

	public Action continueBuyingCallback;

	public BuyWithRubysParams(IEnumerable<BaseItemCost> prices, int exchangePrice, string analyticsName, Action continueBuyingCallback)
	{
		Prices = prices;
		this.exchangePrice = exchangePrice;
		this.analyticsName = analyticsName;
		this.continueBuyingCallback = continueBuyingCallback;
	}
}
public class BuyWithRubysPopup : ParametrisedPopup
{
	public UILabel price;

	protected BuyWithRubysParams parameters;

	public override void InitPopup(object arg)
	{
		parameters = arg as BuyWithRubysParams;
		price.text = "{R}" + parameters.exchangePrice;
	}

	public void Close()
	{
		GameWidePopupController.Instance.Hide();
	}

	private void MakeExchangedPurchase()
	{
		foreach (BaseItemCost price in parameters.Prices)
		{
			// Grants only the missing part of each cost: a price of 500 with 320 owned grants 180.
			// A cost that is already covered gives a negative difference and is skipped.
			int num = price.Amount - InventoryManager.GetOwnedCount(price.ItemType);
			if (num >= 0)
			{
				InventoryManager.GrantItems(price.ItemType, num, true);
			}
		}
		InventoryManager.RemoveItems(InventoryItemType.Ruby, parameters.exchangePrice);
		// Runs after the top-up and the ruby removal, so the callback sees the new counts.
		parameters.continueBuyingCallback();
	}

	public void Buy()
	{
		// Ruby shortfall: a price of 30 with 20 owned gives 10, the amount handed to the
		// out-of-rubies popup. Zero or less means the balance is enough.
		int num = parameters.exchangePrice - InventoryManager.GetOwnedCount(InventoryItemType.Ruby);
		if (num <= 0)
		{
			MakeExchangedPurchase();
			GameWidePopupController.Instance.Hide();
			GameAnalytics.NewDesignEvent("BoughtWithRubyAlternative:" + parameters.analyticsName);
		}
		else
		{
			OutOfRubysParams outOfRubysParams = new OutOfRubysParams(num, parameters.analyticsName, MakeExchangedPurchase);
			if (Purchaser.Instance.HasFetchedProduct)
			{
				GameWidePopupController.Instance.Show("OutOfRubys", outOfRubysParams);
			}
			else
			{
				GameWidePopupController.Instance.Show("MessageBox", "Internet connection needed to finish this operation");
			}
		}
	}
}
