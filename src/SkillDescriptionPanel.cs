/*
 * Shows a skill's name, description and upgrade cost, and picks buy, augment or maxed buttons from
 * the skill's rank and the buyable flag. Buy pays in crystals below rank 3 and in rubies at rank
 * 3. Each success callback runs BuyDone before logging a finished-purchase event.
 */
using GameAnalyticsSDK;
using UnityEngine;

public class SkillDescriptionPanel : MonoBehaviour {
    public UILabel nameLabel;
    public UILabel descriptionLabel;

    public GameObject buyButtons;
    public GameObject augmentButtons;
    public GameObject maxedButtons;

    public UILabel augmentButtonPrice;
    public UILabel buyButtonPrice;
    
    SkillInfo _skillInfo;
    

    public void HidePanel() {
        gameObject.SetActive(false);
    }

    public void ShowPanel(SkillInfo skillInfo, bool buyable) {
        _skillInfo = skillInfo;
        nameLabel.text = skillInfo.SkillName;
        descriptionLabel.text = skillInfo.BuildDescription();
        // Both labels get the same cost because only one of the two groups is visible at a time.
        buyButtonPrice.text = skillInfo.getUpgradeCost().ToString();
        augmentButtonPrice.text = skillInfo.getUpgradeCost().ToString();
        
        // Rank 0 to 2 shows buy, rank 3 shows augment and rank 4 shows maxed, for example rank 2
        // buyable gives buy only; when buyable is false only maxed shows at any rank.
        buyButtons.SetActive(skillInfo.currentRank < 3 && buyable); 
        augmentButtons.SetActive(skillInfo.currentRank == 3 && buyable);
        maxedButtons.SetActive(skillInfo.currentRank == 4 || !buyable);
        
        gameObject.SetActive(true);
    }
    
    
    public void Buy() {
        if (_skillInfo.currentRank < 3) {
            // The name holds the rank before the upgrade, so going from rank 1 logs
            // "SkillUpgrade:<id>:1".
            var analyticsName = "SkillUpgrade:" + _skillInfo.id + ":" + _skillInfo.currentRank;
            PurchaseManager.AttemptCrystalAction(
            _skillInfo.getUpgradeCost().Amount, analyticsName, () => UpgradeBuyDone(analyticsName));
        }
        else {
            var analyticsName = "SkillAugment:" + _skillInfo.id;
                                PurchaseManager.AttemptRubyAction( 
            _skillInfo.getUpgradeCost().Amount, analyticsName, () => AugmentBuyDone(analyticsName));
        }
    }

    public void UpgradeBuyDone(string analyticsName) {
        BuyDone();
        GameAnalytics.NewDesignEvent("PurchaseFinished:" + analyticsName);
    }
    public void AugmentBuyDone(string analyticsName) {
        BuyDone();
        GameAnalytics.NewDesignEvent("PurchaseFinished:" + analyticsName);
    }

    /// <summary>
    /// UpgradeRank runs before ReInitButtons, so the rebuilt buttons see the new rank.
    /// </summary>
    public void BuyDone() {
        GameplayRewardsManager.IncrementProgress(GameplayRewardType.ImproveSkills, 1);
        SkillTreeScene.Instance.SkillJustPurchased();
        _skillInfo.UpgradeRank();
        SkillTreeScene.Instance.ReInitButtons();
        HidePanel();
    }
}
