/*
 * Spends in-game currency on an action or purchase, or asks the player to cover a shortfall first.
 * Each Attempt method checks stock. When stock suffices, the matching Do method removes the cost
 * and runs the callback at once. Otherwise it opens a popup through GameWidePopupController,
 * passing a closure that runs the same Do method later. CalculateExchangePrice prices shortfalls
 * in crystals or other items in rubies, turning each missing amount into a ruby cost from the pack
 * prices in ItemPricesRepository.
 */
using System.Linq;
using UnityEngine;
using System;

class PurchaseManager
{
	public static void AttemptCrystalAction(int crystalPrice, string analyticsName, Action callback)
	{
		var crystalCost = new ItemCost(InventoryItemType.Crystal, crystalPrice);
		var crystalCostArray = new BaseItemCost[] { crystalCost };
		// lack is the missing crystal count; zero or negative means enough is owned.
		var lack = crystalPrice - InventoryManager.GetOwnedCount(InventoryItemType.Crystal);
		if (lack <= 0)
		{
			DoCrystalAction(crystalPrice, callback);
		}
		else
		{
			var exchangeToPay = CalculateExchangePrice(crystalCostArray);
			GameWidePopupController.Instance.Show("NotEnoughCrystals", new BuyWithRubysParams(crystalCostArray, exchangeToPay, analyticsName, () =>
			{
				DoCrystalAction(crystalPrice, callback);
			}));
		}
	}

	static void DoCrystalAction(int crystalPrice, Action callback)
	{
		// The check is repeated because the popup closure can run after stock has changed. If
		// crystals are still short, nothing is removed and callback never runs.
		if (InventoryManager.HasAmount(InventoryItemType.Crystal, crystalPrice))
		{
			InventoryManager.RemoveItems(InventoryItemType.Crystal, crystalPrice);
			callback.Invoke();
		}
	}

	public static void AttemptRubyAction(int rubyPrice, string analyticsName, Action callback)
	{
		var lack = rubyPrice - InventoryManager.GetOwnedCount(InventoryItemType.Ruby);
		if (lack <= 0)
		{
			DoRubyAction(rubyPrice, callback);
		}
		else
		{
			var param = new OutOfRubysParams(lack, analyticsName, () => { DoRubyAction(rubyPrice, callback); });
			// Without fetched store products, a message box appears instead of the ruby popup.
			if(Purchaser.Instance.HasFetchedProduct)
			{
				GameWidePopupController.Instance.Show("OutOfRubys", param);
			}
			else
			{
				GameWidePopupController.Instance.Show("MessageBox", "Internet connection needed to finish this operation");
			}
		}
	}

	static void DoRubyAction(int rubyPrice, Action callback)
	{
		var success = InventoryManager.RemoveItems(InventoryItemType.Ruby, rubyPrice);
		if(success)
		{
			callback.Invoke();
		}
	}

	public static void AttemptBuy(BasePurchaseEntity purchasable, string analyticsName, Action callback)
	{
		var allAvailable = true;
		var prices = purchasable.Prices.OfType<BaseItemCost>().ToArray();
		// Every cost is checked, so allAvailable ends false if any single one is short.
		foreach (var cost in prices)
		{
			if (!InventoryManager.HasAmount(cost.ItemType, cost.Amount))
			{
				allAvailable = false;
			}
		}
		// When stock is short, the popup depends on the shape of the price. A lone ruby cost gets
		// OutOfRubys with the ruby shortfall, and a lone crystal cost gets NotEnoughCrystals.
		// Anything else, including several costs, gets BuyWithRubys priced by
		// CalculateExchangePrice.
		if (allAvailable)
		{
			DoBuy(purchasable, callback);
		}
		else if (prices.Length == 1 && prices.First().ItemType == InventoryItemType.Ruby)
		{
			var lack = prices.First().Amount - InventoryManager.GetOwnedCount(InventoryItemType.Ruby);
			var param = new OutOfRubysParams(lack, analyticsName, () => { DoBuy(purchasable, callback); });
			if(Purchaser.Instance.HasFetchedProduct)
			{
				GameWidePopupController.Instance.Show("OutOfRubys", param);
			}
			else
			{
				GameWidePopupController.Instance.Show("MessageBox", "Internet connection needed to finish this operation");
			}
		}
		else if (prices.Length == 1 && prices.First().ItemType == InventoryItemType.Crystal)
		{
			var exchangeToPay = CalculateExchangePrice(prices);
			GameWidePopupController.Instance.Show("NotEnoughCrystals", new BuyWithRubysParams(prices, exchangeToPay, analyticsName, () =>
			{
				DoBuy(purchasable, callback);
			}));
		}
		else
		{
			var exchangeToPay = CalculateExchangePrice(prices);
			GameWidePopupController.Instance.Show("BuyWithRubys", new BuyWithRubysParams(prices, exchangeToPay, analyticsName, () =>
			{
				DoBuy(purchasable, callback);
			}));
		}
	}

	static void DoBuy(BasePurchaseEntity purchasable, Action callback)
	{
		// A purchase may be an upgrade, an item or neither; for neither, only the costs are
		// removed before callback runs.
		var property = purchasable as VirtualPurchaseUpgrade;
		var good = purchasable as VirtualPurchaseItem;
		if (property != null)
		{
			InventoryManager.GrantOwned(property.Grant);
		}
		if(good != null)
		{
			InventoryManager.GrantItems(good.Grant.ItemType, good.Grant.Amount, true);
		}
		// Unlike DoCrystalAction, this method does not check stock again, and the grant happens
		// before the costs are removed.
		foreach (var cost in purchasable.Prices.OfType<BaseItemCost>())
		{
			InventoryManager.RemoveItems(cost.ItemType, cost.Amount);
		}
		callback.Invoke();
	}

	public static int CalculateExchangePrice(System.Collections.Generic.IEnumerable<BaseItemCost> prices)
	{
		// Owned surplus adds nothing. For example, costs of 30 crystals and 2 Magic_1, with 10
		// crystals and no Magic_1 owned, sum GetCrystalExchange(20) and 2 times
		// GetRubyCost(Magic1).
		var exchangeToPay = 0;
		foreach (var price in prices)
		{
			var lack = price.Amount - InventoryManager.GetOwnedCount(price.ItemType);
			if (lack > 0)
			{
				exchangeToPay += GetExchangeRate(price.ItemType, lack);
			}
		}
		return exchangeToPay;
	}

	public static int GetExchangeRate(InventoryItemType id, int times)
	{
		if (id == InventoryItemType.Crystal)
		{
			return GetCrystalExchange(times);
		}
		if (id == InventoryItemType.Magic_1)
		{
			return times * GetRubyCost(ItemPricesRepository.Magic1);
		}
		if (id == InventoryItemType.Magic_2)
		{
			return times * GetRubyCost(ItemPricesRepository.Magic2);
		}
		if (id == InventoryItemType.Magic_3)
		{
			return times * GetRubyCost(ItemPricesRepository.Magic3);
		}
		if (id == InventoryItemType.Magic_4)
		{
			return times * GetRubyCost(ItemPricesRepository.Magic4);
		}
		if (id == InventoryItemType.Magic_5)
		{
			return times * GetRubyCost(ItemPricesRepository.Magic5);
		}
		// Rubies and any other item type have no exchange rate here and add 0.
		return 0;
	}

	static int GetRubyCost(VirtualPurchaseItem item)
	{
		var bought = item.Grant.Amount;
		var price = item.Prices.OfType<BaseItemCost>().FirstOrDefault(x => x.ItemType == InventoryItemType.Ruby)?.Amount ?? 0;
		// The per-unit price is rounded up before GetExchangeRate multiplies it. A pack of 5 for
		// 12 rubies gives ceil(2.4) = 3 per unit, so 2 missing cost 6 rather than 5. A pack with
		// no ruby price gives 0.
		return Mathf.CeilToInt((float)price / bought);
	}

	static int GetCrystalExchange(int gainedAmount)
	{
		VirtualPurchaseItem pack;
		// The first pack whose grant covers the shortfall sets the rate, and C is used for
		// anything larger than B. For example, if A grants 100 and B grants 400 for 25 rubies, a
		// shortfall of 150 uses B: 25 / 400 * 150 = 9.375, rounded up to 10.
		if (gainedAmount <= ItemPricesRepository.CrystalsPackA.Grant.Amount)
		{
			pack = ItemPricesRepository.CrystalsPackA;
		}
		else if (gainedAmount <= ItemPricesRepository.CrystalsPackB.Grant.Amount)
		{
			pack = ItemPricesRepository.CrystalsPackB;
		}
		else
		{
			pack = ItemPricesRepository.CrystalsPackC;
		}
		var price = pack.Prices.OfType<BaseItemCost>().FirstOrDefault(x => x.ItemType == InventoryItemType.Ruby)?.Amount ?? 0;
		var priceInGold = (float)price / pack.Grant.Amount * gainedAmount;
		return Mathf.CeilToInt(priceInGold);
	}
}
