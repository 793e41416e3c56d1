/*
 * Answers whether the player can pay for anything now: an unowned guardian whose prices inventory
 * covers, or a skill upgrade whose cost is covered and whose parent permits buying. Parent links
 * come from a static map built once, on the first HasAffordedSkill call.
 */
using System.Collections.Generic;
using Enumerable = System.Linq.Enumerable;

public class AffordabilityManager
{
	private static Dictionary<SkillInfo, SkillInfo> _parentSkillInfo;

	public static bool CanAffordSomething()
	{
		return HasAffordedGuardian() || HasAffordedSkill();
	}

	public static bool HasAffordedGuardian()
	{
		foreach (VirtualPurchaseUpgrade item in ItemPricesRepository.GetGuardianItems())
		{
			if (InventoryManager.HasOwned(item.Grant))
			{
				continue;
			}
			
			if (CanAffordGuardian(item))
			{
				return true;
			}
		}
		
		return false;
	}

	public static bool CanAffordGuardian(VirtualPurchaseUpgrade guardian)
	{
		// All is true for an empty sequence, so a guardian with no BaseItemCost prices counts as
		// affordable.
		return Enumerable.All(Enumerable.OfType<BaseItemCost>(guardian.Prices), x =>
		{
			return InventoryManager.HasAmount(x.ItemType, x.Amount);
		});
	}

	public static bool HasAffordedSkill()
	{
		if (_parentSkillInfo == null)
		{
			FillParentSkillCache();
		}

		foreach (SkillInfo info in SkillsManager.Instance.skillsCache)
		{
			if (info.currentRank == 4 || !IsBuyable(info))
			{
				continue;
			}
			
			BaseItemCost cost = info.getUpgradeCost();
			
			if (InventoryManager.HasAmount(cost.ItemType, cost.Amount))
			{
				return true;
			}
		}
		
		return false;
	}

	private static void FillParentSkillCache()
	{
		_parentSkillInfo = new Dictionary<SkillInfo, SkillInfo>();
		
		foreach (SkillInfo skillInfo in SkillsManager.Instance.skillsCache)
		{
			SkillInfo parent = null;

			if (skillInfo.parentSkillID != 0)
			{
				// First throws if no cached skill has the parent id, so every non-zero
				// parentSkillID must name a cached skill.
				parent = Enumerable.First(SkillsManager.Instance.skillsCache, x => x.id == skillInfo.parentSkillID);
			}
			
			_parentSkillInfo.Add(skillInfo, parent);
		}
	}

	private static bool IsBuyable(SkillInfo skillInfo)
	{
		if (_parentSkillInfo[skillInfo] == null)
		{
			return true;
		}

		// A skill with a parent is buyable once that parent has any rank, or when the parent is
		// the skill with id 1.
		return _parentSkillInfo[skillInfo].currentRank != 0 || _parentSkillInfo[skillInfo].id == 1;
	}
}
