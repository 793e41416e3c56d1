/// <summary>
/// Prices skill purchases, rank upgrades and augments from two fixed price tables, using counters
/// kept in ES storage. When a skill is first bought, NotifyPurchase stores the current purchase
/// count as that skill's order, then raises the count. That order picks the skill's base price, and
/// the upgrade from rank r costs base × (r + 1). Augment prices come from a running augment count.
/// The spent totals are rebuilt from these stored values, and ClearPurchasedSkills resets all of
/// them.
/// </summary>
public class SkillPriceManager
{
	private static string TotalSkillsAugmentedCountKey = "TotalSkillsAugmentedCount";

	private static string TotalSkillsPurchasedCountKey = "TotalSkillsPurchasedCount";

	private static string SkillPurchaseOrderKey = "SkillPurchaseOrder{0}";

	/// <summary>
	/// Base price per purchase order, indexed from 0 (41 entries), so the earliest skill bought is
	/// the cheapest to buy and upgrade.
	/// </summary>
	private static int[] upgradePrices = new int[]
	{
		100,
		150,
		200,
		250,
		300,
		400,
		500,
		600,
		800,
		1000,
		1300,
		1600,
		1900,
		2200,
		2500,
		3000,
		3500,
		4000,
		5000,
		6000,
		7000,
		8000,
		10000,
		12000,
		14000,
		16000,
		20000,
		24000,
		28000,
		35000,
		42000,
		49000,
		56000,
		75000,
		95000,
		110000,
		125000,
		150000,
		175000,
		200000,
		250000
	};

	/// <summary>
	/// Augment price indexed by how many augments were already made (40 entries).
	/// </summary>
	private static int[] augmentPrices = new int[]
	{
		30,
		40,
		50,
		75,
		100,
		130,
		160,
		190,
		220,
		250,
		300,
		400,
		500,
		600,
		700,
		800,
		900,
		1000,
		1100,
		1200,
		1300,
		1400,
		1500,
		1600,
		1700,
		1800,
		1900,
		2000,
		2100,
		2200,
		2300,
		2400,
		2500,
		2600,
		2700,
		2800,
		2900,
		3000,
		3100,
		3200
	};

	/// <summary>
	/// Returns -1 for a skill with no stored order.
	/// </summary>
	private static int GetSkillPurchaseOrderBySkillID(int skillId)
	{
		string key = string.Format(SkillPriceManager.SkillPurchaseOrderKey, skillId);
		return ES.LoadInt(key, -1);
	}

	/// <summary>
	/// Stores the count as it is before the increment, so the first skill bought gets order 0; this
	/// must run before IncrementSkillsPurchasedCount, as in NotifyPurchase.
	/// </summary>
	private static void SetSkillPurchaseOrderBySkillID(int skillId)
	{
		int totalSkillsPurchasedCount = SkillPriceManager.GetTotalSkillsPurchasedCount();
		string key = string.Format(SkillPriceManager.SkillPurchaseOrderKey, skillId);
		ES.Save(key, totalSkillsPurchasedCount);
	}

	private static int GetTotalSkillsAugmentedCount()
	{
		return ES.LoadInt(SkillPriceManager.TotalSkillsAugmentedCountKey, 0);
	}

	private static void IncrementSkillsAugmentedCount()
	{
		int totalSkillsAugmentedCount = SkillPriceManager.GetTotalSkillsAugmentedCount();
		ES.Save(SkillPriceManager.TotalSkillsAugmentedCountKey, totalSkillsAugmentedCount + 1);
	}

	private static int GetTotalSkillsPurchasedCount()
	{
		return ES.LoadInt(SkillPriceManager.TotalSkillsPurchasedCountKey, 0);
	}

	private static void IncrementSkillsPurchasedCount()
	{
		int totalSkillsPurchasedCount = SkillPriceManager.GetTotalSkillsPurchasedCount();
		ES.Save(SkillPriceManager.TotalSkillsPurchasedCountKey, totalSkillsPurchasedCount + 1);
	}

	public static void NotifyPurchase(SkillInfo info)
	{
		SkillPriceManager.SetSkillPurchaseOrderBySkillID(info.id);
		SkillPriceManager.IncrementSkillsPurchasedCount();
	}

	public static void NotifyAugment()
	{
		SkillPriceManager.IncrementSkillsAugmentedCount();
	}

	/// <summary>
	/// Adds up every rank step a skill has passed, at the same prices GetUpgradePrice charges: a
	/// rank 3 skill with order 2 (base 200) counts 200 + 400 + 600 = 1200.
	/// </summary>
	public static int GetCrystalsAlreadySpent()
	{
		int crystalsSpent = 0;
		foreach (SkillInfo skillInfo in SkillsManager.Instance.skillsCache)
		{
			if (skillInfo.currentRank != 0)
			{
				int skillPurchaseOrderBySkillID = SkillPriceManager.GetSkillPurchaseOrderBySkillID(skillInfo.id);
				if (skillInfo.currentRank >= 1)
				{
					crystalsSpent += SkillPriceManager.GetUpgradePricePerOrder(skillPurchaseOrderBySkillID);
				}
				if (skillInfo.currentRank >= 2)
				{
					crystalsSpent += SkillPriceManager.GetUpgradePricePerOrder(skillPurchaseOrderBySkillID) * 2;
				}
				if (skillInfo.currentRank >= 3)
				{
					crystalsSpent += SkillPriceManager.GetUpgradePricePerOrder(skillPurchaseOrderBySkillID) * 3;
				}
			}
		}
		return crystalsSpent;
	}

	/// <summary>
	/// Augments are priced in sequence, so three augments cost 30 + 40 + 50 = 120.
	/// </summary>
	public static int GetRubiesAlreadySpent()
	{
		int rubiesSpent = 0;
		int totalSkillsAugmentedCount = SkillPriceManager.GetTotalSkillsAugmentedCount();
		for (int i = 0; i < totalSkillsAugmentedCount; i++)
		{
			rubiesSpent += SkillPriceManager.GetAugmentPrice(i);
		}
		return rubiesSpent;
	}

	public static int GetUpgradePrice(SkillInfo info)
	{
		// An unbought skill is priced at the next free order, the same index
		// SetSkillPurchaseOrderBySkillID will record when NotifyPurchase is called.
		if (info.currentRank == 0)
		{
			int totalSkillsPurchasedCount = SkillPriceManager.GetTotalSkillsPurchasedCount();
			return SkillPriceManager.GetUpgradePricePerOrder(totalSkillsPurchasedCount);
		}
		int skillPurchaseOrderBySkillID = SkillPriceManager.GetSkillPurchaseOrderBySkillID(info.id);
		// For example, order 1 at rank 1 costs 150 × 2 = 300.
		return SkillPriceManager.GetUpgradePricePerOrder(skillPurchaseOrderBySkillID) * (info.currentRank + 1);
	}

	/// <summary>
	/// Picks a factor by rank (1 or any other) and by order band: below 9, below 15, below 24, or
	/// higher.
	/// </summary>
	private float GetMultiplier(int order, int currentRank)
	{
		if (currentRank == 1)
		{
			if (order < 9)
			{
				return 2f;
			}
			if (order < 15)
			{
				return 1.5f;
			}
			if (order < 24)
			{
				return 1.2f;
			}
			return 1.1f;
		}
		else
		{
			if (order < 9)
			{
				return 3f;
			}
			if (order < 15)
			{
				return 2.2f;
			}
			if (order < 24)
			{
				return 1.8f;
			}
			return 1.3f;
		}
	}

	private static int GetUpgradePricePerOrder(int order)
	{
		return SkillPriceManager.upgradePrices[order];
	}

	/// <summary>
	/// Price of the next augment, at index equal to the augments already made.
	/// </summary>
	public static int GetAugmentPrice()
	{
		int totalSkillsAugmentedCount = SkillPriceManager.GetTotalSkillsAugmentedCount();
		return SkillPriceManager.GetAugmentPrice(totalSkillsAugmentedCount);
	}

	private static int GetAugmentPrice(int order)
	{
		return SkillPriceManager.augmentPrices[order];
	}

	/// <summary>
	/// Clears each cached skill and its stored order, sets both counters to zero, then calls Flush
	/// so the reset is written out.
	/// </summary>
	public static void ClearPurchasedSkills()
	{
		foreach (SkillInfo skillInfo in SkillsManager.Instance.skillsCache)
		{
			skillInfo.ClearSkill();
			string key = string.Format(SkillPriceManager.SkillPurchaseOrderKey, skillInfo.id);
			ES.DeleteKeyIfExists(key);
		}
		ES.Save(SkillPriceManager.TotalSkillsAugmentedCountKey, 0);
		ES.Save(SkillPriceManager.TotalSkillsPurchasedCountKey, 0);
		ES.Flush();
	}
}
