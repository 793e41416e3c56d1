/*
 * Holds one skill's data and its saved rank, from 0 for unlearned up to 4 after an augment. Init
 * loads the rank, and UpgradeRank and ClearSkill save it and clear the stats cache. The other
 * methods turn the rank into a cost, description text or power value.
 */
using UnityEngine;

public class SkillInfo
{
    public int id;

    public string SkillName;
    public string SkillDescription;
    public string[] SkillDescriptionLevels;

    public string SkillIcon;

    public Vector3 buttonPosition;
    public int parentSkillID;

    public ImprovementType improvementType;
    public float[] improvementValues;

    public int currentRank;

    public void Init()
    {
        currentRank = ES.LoadInt("skill_rank_"+id);
    }

    public BaseItemCost getUpgradeCost()
    {
        // Ranks 0 to 2 pay crystals for the next rank; ranks 3 and 4 pay rubies.
        if(currentRank <= 2)
        {
            int upgradePrice = SkillPriceManager.GetUpgradePrice(this);
            return new ItemCost(InventoryItemType.Crystal, upgradePrice);
        }
        int augmentPrice = SkillPriceManager.GetAugmentPrice();
        return new ItemCost(InventoryItemType.Ruby, augmentPrice);
    }

    public void UpgradeRank()
    {
        // The price manager is told about a first purchase at rank 0 and an augment at rank 3,
        // before the increment.
        if (currentRank == 0)
            SkillPriceManager.NotifyPurchase(this);
        if (currentRank == 3)
            SkillPriceManager.NotifyAugment();

        currentRank++;
        if(currentRank > 4){
            currentRank = 4;
        }

        ES.Save("skill_rank_"+id, currentRank);

        StatsCalculator.ClearCache();
    }

    public void ClearSkill()
    {
        if(currentRank > 0)
        {
            currentRank = 0;
        }

        ES.Save("skill_rank_" + id, 0);
        StatsCalculator.ClearCache();
    }

    public string BuildDescription()
    {
        // SkillDescription is a format string whose placeholder receives the step text.
        return string.Format(SkillDescription, BuildSteps());
    }

    public string BuildSteps()
    {
        // Rank 0 lists the first three level texts, ranks 1 to 3 wrap the current level in color
        // markup, and rank 4 shows only the fourth level; rank 2 with levels a, b, c gives a /
        // [00FF00]b[-] / c.
        if (currentRank == 4)
        {
            return "[FFD700]"+SkillDescriptionLevels[3]+"[-]";
        }
        if (currentRank == 0)
        {
            return SkillDescriptionLevels[0] + " / " + SkillDescriptionLevels[1]
                            + " / "+ SkillDescriptionLevels[2];
        }
        if (currentRank == 1)
        {
            return "[00FF00]" + SkillDescriptionLevels[0] + "[-]" + " / " + SkillDescriptionLevels[1]
                            + " / " + SkillDescriptionLevels[2];
        }
        if (currentRank == 2)
        {
            return SkillDescriptionLevels[0] + " / " + "[00FF00]" + SkillDescriptionLevels[1] + "[-]"
                            + " / " + SkillDescriptionLevels[2];
        }
        if (currentRank == 3)
        {
            return SkillDescriptionLevels[0] + " / " + SkillDescriptionLevels[1]
                            + " / " + "[00FF00]" + SkillDescriptionLevels[2] + "[-]";
        }
        return string.Empty;
    }

    public float GetPowerValue()
    {
        if(currentRank == 0)
        {
            Debug.LogError("SOMETHING ASKED FOR POWER OF RANK-0 SKILL. This should not have happened");
            return 0;
        }
        // Ranks 1 to 4 map to indexes 0 to 3 of improvementValues.
        return improvementValues[currentRank-1];
    }
}
