/*
 * Hub screen that may first show a daily-reward popup, then sets its badge objects from the
 * affordability, reward and offer managers, and shows lock overlays for content whose unlock chest
 * is still unclaimed. Its button handlers switch scenes through ScreenManager. The two gated
 * entries play a locked-slab animation instead of switching until the matching ContentUnlockType
 * chest is claimed.
 */
using UnityEngine;

public class ArmoryScene : SceneBase 
{
	public LockedSlabAnimator boltSmithAnimator;
	public LockedSlabAnimator guardianSpiritsAnimator;

	public GameObject affordedSkillIndicator;
	public GameObject affordedGuardianIndicator;
	public GameObject rewardToClaimIndicator;
	public GameObject hasDiscountIndicator;
	public GameObject elementalLock;
	public GameObject spiritsLock;

	void Start () 
	{
    }
	
	void Update () 
	{
    }

    public override void Opened(object[] freeParams)
    {
        // Owners of the Guardian_Bank upgrade get the bank popup instead of the plain daily
        // reward; the plain one is given the number of days passed.
        if (DailyRewardsManager.ShouldRunDailyReward())
        {
            if (InventoryManager.HasOwned(UpgradeItemType.Guardian_Bank))
            {
                GameWidePopupController.Instance.Show("DailyBank");
            }
            else
            {
                GameWidePopupController.Instance.Show("DailyReward", DailyRewardsManager.DaysPassed);
            }
        }

		affordedSkillIndicator.SetActive(AffordabilityManager.HasAffordedSkill());
		affordedGuardianIndicator.SetActive(AffordabilityManager.HasAffordedGuardian());
		rewardToClaimIndicator.SetActive(GameplayRewardsManager.HasUnclaimed());
		hasDiscountIndicator.SetActive(SpecialOfferManager.IsOfferActive());

        // Each lock is shown while its chest is unclaimed. The same IsClaimed checks gate
        // GoToRockSmith and GoToGuardianSpirits, so the overlays and the navigation agree.
        elementalLock.SetActive(!ChestInfoPersistance.Get(ContentUnlockType.Boltsmith).IsClaimed);
        spiritsLock.SetActive(!ChestInfoPersistance.Get(ContentUnlockType.Guardians).IsClaimed);
    }
	
	public override void Back()
	{
        ScreenManager.Instance.SwitchScene(typeof(MainMenuScene));
	}
	
	public void GoToSkills()
	{
        ScreenManager.Instance.SwitchScene(typeof(SkillTreeScene));
    }
	
	public void GoToRockSmith()
	{
		if (ChestInfoPersistance.Get(ContentUnlockType.Boltsmith).IsClaimed)
		{
            ScreenManager.Instance.SwitchScene(typeof(RockSmithScene));
        }
		else
		{
			// While locked, tapping only plays the slab animation and the scene stays open.
			boltSmithAnimator.Play();
		}
	}
	
	public void GoToGuardianSpirits()
	{
		if (ChestInfoPersistance.Get(ContentUnlockType.Guardians).IsClaimed)
		{
            ScreenManager.Instance.SwitchScene(typeof(GuardianScene));
        }
		else
		{
			guardianSpiritsAnimator.Play();
		}
	}
	
	public void GoToGame()
	{
        ScreenManager.Instance.SwitchScene(typeof(ChooseLevelScene));
    }
	
	public void GoToShop()
	{
        ScreenManager.Instance.SwitchScene(typeof(ShopTypeScene));
    }
    
	public void GoToRewards()
	{
        ScreenManager.Instance.SwitchScene(typeof(RewardScene));
    }
	
	public void BuyCoins()
	{
	}
}
