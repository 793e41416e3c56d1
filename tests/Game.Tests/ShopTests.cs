/*
 * Drives the armory and the screens it opens, as a player would, by sending text commands through
 * Run and then checking scene state, popups and owned currency. ToArmory puts a player past the
 * tutorial with a chosen crystal balance and opens the armory, and most tests start from it. Tests
 * change progress directly (tutorial step, chest unlocks, reward counters, owned items) and then
 * tap through skills, the exchange popup, the untutor refund, the boltsmith, guardians, packs,
 * reward tiers and gift keys. Expected prices come from the balances set here, so each assertion
 * can be traced by simple arithmetic.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using static InventoryItemType;

/// <summary>The armory and the screens it leads to, driven as a player taps them.</summary>
public class ShopTests : GameTest
{
	/// <summary>
	/// Null when no popup is open, because of the ?. on OpenPopup.
	/// </summary>
	static string Popup => OpenPopup?.name;

	/// <summary>
	/// The cast throws if the current scene is another type, so a call also checks which screen is
	/// showing.
	/// </summary>
	static T Scene<T>() where T : SceneBase => (T)ScreenManager.Instance.CurrentScene;

	static SkillDescriptionPanel SkillPanel => Scene<SkillTreeScene>().SkillDescriptionPanel;

	/// <summary>A player past the tutorial opens the armory from the main menu.</summary>
	void ToArmory(int crystals = 0)
	{
		// Skipping to t3 makes MainMenuScene.Play lead to the armory; at t2 the same call opens
		// the skill tree tutorial.
		TutorialPersistance.Update(TutorialProgress.t3_BlockingTutorialsDone);
		Set(Crystal, crystals);
		Run("call MainMenuScene.Play");
	}

	void BuySkill(int n)
	{
		// The "#n" suffix picks the nth matching button, counted from 1.
		Run("call SkillButton.ShowSkillDescription #" + n);
		Run("call SkillDescriptionPanel.Buy");
	}

	[Fact]
	public void SkillIsBoughtWithCrystals()
	{
		ToArmory(250);
		Run("call ArmoryScene.GoToSkills");
		Run("call SkillButton.ShowSkillDescription #1");
		Assert.True(SkillPanel.buyButtons.activeSelf);
		Assert.Equal("{TC}100", SkillPanel.buyButtonPrice.text);
		Run("call SkillDescriptionPanel.Buy");
		// 250 crystals less the first skill's price of 100 leaves 150.
		Assert.Equal((1, 150), (Skill(1).currentRank, Owned(Crystal)));
		Assert.False(SkillPanel.gameObject.activeSelf);
		Assert.Equal(Color.white, Find<SkillButton>().star1.color); // the rebuilt tree shows the rank
		Assert.Equal(1, GameplayRewardsManager.GetProgress(GameplayRewardType.ImproveSkills));
		Run("call SkillButton.ShowSkillDescription #2");
		Assert.Equal("{TC}150", SkillPanel.buyButtonPrice.text); // each new skill costs more
	}

	[Fact]
	public void ThirdRankSkillIsAugmentedWithRubies()
	{
		ToArmory();
		// UpgradeRank raises the rank straight to 3 without spending anything, so only the augment
		// is paid for.
		for (var i = 0; i < 3; i++)
			Skill(1).UpgradeRank();
		Set(Ruby, 35);
		Run("call ArmoryScene.GoToSkills");
		Run("call SkillButton.ShowSkillDescription #1");
		Assert.True(SkillPanel.augmentButtons.activeSelf);
		Assert.False(SkillPanel.buyButtons.activeSelf);
		Assert.Equal("{R}30", SkillPanel.augmentButtonPrice.text);
		Run("call SkillDescriptionPanel.Buy");
		// 35 rubies less the augment price of 30 leaves 5, and the rank goes from 3 to 4.
		Assert.Equal((4, 5), (Skill(1).currentRank, Owned(Ruby)));
		Assert.Equal("superSkillRing", Find<SkillButton>().frameRing.spriteName);
		Run("call SkillButton.ShowSkillDescription #1");
		Assert.True(SkillPanel.maxedButtons.activeSelf);
		Assert.False(SkillPanel.augmentButtons.activeSelf);
	}

	[Fact]
	public void SkillShortOfCrystalsIsBoughtThroughTheExchange()
	{
		ToArmory(40);
		Set(Ruby, 10);
		Run("call ArmoryScene.GoToSkills");
		BuySkill(1);
		// 40 crystals are short of the 100 price, so the purchase is not made and the exchange
		// popup opens instead.
		Assert.Equal("NotEnoughCrystals", Popup);
		Assert.Equal(0, Skill(1).currentRank);
		Assert.Contains("Price: {R}3", Run("show")); // 60 crystals at the pouch's 20 rubies for 500
		Run("call OutOfCrystalsPopup.Buy");
		Assert.Null(Popup);
		// The exchange buys exactly the 60 crystal shortfall, so the skill takes everything:
		// crystals drop to 0 and rubies go from 10 to 7.
		Assert.Equal((1, 0, 7), (Skill(1).currentRank, Owned(Crystal), Owned(Ruby)));
	}

	[Fact]
	public void TutorialWaitsForTheFirstPurchaseThenLetsThePlayerLeave()
	{
		TutorialPersistance.Update(TutorialProgress.t2_GiftResolved);
		Run("call MainMenuScene.Play");
		var scene = Scene<SkillTreeScene>();
		// While the tutorial waits for the first purchase the back button is hidden, and "back"
		// leaves the scene unchanged.
		Assert.False(scene.BackButton.activeSelf);
		Run("back");
		Assert.Same(scene, ScreenManager.Instance.CurrentScene);
		// The waits give the mascot's timed dialogue time to appear before its text is tapped.
		Wait(4);
		for (var i = 0; i < 3; i++)
		{
			Run("call MascottController.TextTouched");
			Wait(1);
		}
		Wait(6);
		Assert.Equal("GiftReceived", Popup);
		// The gift's 100 crystals match the first skill's price, which the purchase at 108 uses
		// up.
		Assert.Equal(100, Owned(Crystal));
		Run("call GiftReceivedPopup.Close");
		for (var i = 0; i < 3; i++)
		{
			Run("call MascottController.TextTouched");
			Wait(1);
		}
		Assert.Equal(TutorialProgress.t2_GiftResolved, TutorialPersistance.Value); // no purchase yet
		BuySkill(1);
		Assert.Equal((1, 0), (Skill(1).currentRank, Owned(Crystal)));
		for (var i = 0; i < 3; i++)
		{
			Wait(1.5f);
			Run("call MascottController.TextTouched");
		}
		// Only after the purchase and the closing dialogue does the step become t3, which brings
		// back the back button.
		Assert.Equal(TutorialProgress.t3_BlockingTutorialsDone, TutorialPersistance.Value);
		Assert.True(scene.BackButton.activeSelf);
		Run("back");
		Assert.IsType<ArmoryScene>(ScreenManager.Instance.CurrentScene);
	}

	[Fact]
	public void UntutorRefundsBoughtSkillsOnceItsChestIsClaimed()
	{
		ToArmory(250);
		Run("call ArmoryScene.GoToSkills");
		BuySkill(1);
		BuySkill(2);
		Run("call SkillTreeScene.OpenUntutor");
		// Before the Untutor chest is claimed, opening Untutor only shows its dialogue and no
		// popup.
		Wait(1);
		Assert.Null(Popup);
		Assert.Contains("I'm Untutor", Scene<SkillTreeScene>().untutorDialogue.text);
		ChestInfoPersistance.Get(ContentUnlockType.Untutor).Update(true);
		Run("call SkillTreeScene.OpenUntutor");
		Assert.Equal("UnteachSkills", Popup);
		Assert.Contains("{TC}200", Run("show")); // 80% of 100 + 150
		Run("call UnlearnSkillsPopup.RefundSkills");
		Assert.Null(Popup);
		// The two skills cost 100 and 150, which leaves 0 crystals, so after the refund the
		// balance is exactly the 200.
		Assert.Equal((200, 0, 0), (Owned(Crystal), Skill(1).currentRank, Skill(2).currentRank));
		Run("call SkillButton.ShowSkillDescription #2");
		// With no skills owned, skill 2 falls back to the first-skill price, so the price depends
		// on how many skills are owned.
		Assert.Equal("{TC}100", SkillPanel.buyButtonPrice.text);
	}

	[Fact]
	public void ArmoryShowsWhatIsOpenAndLeadsToEachScreen()
	{
		ToArmory();
		var armory = Scene<ArmoryScene>();
		Assert.True(armory.elementalLock.activeSelf && armory.spiritsLock.activeSelf);
		Assert.False(armory.affordedSkillIndicator.activeSelf || armory.affordedGuardianIndicator.activeSelf
			|| armory.rewardToClaimIndicator.activeSelf);
		Run("call ArmoryScene.GoToRockSmith");
		Run("call ArmoryScene.GoToGuardianSpirits");
		Assert.Same(armory, ScreenManager.Instance.CurrentScene); // locked: the slabs only play

		// Unlocking both chests, giving 300 crystals and one Magic_1 (George's price), and adding
		// kill progress should light every indicator once the armory is shown again.
		ChestInfoPersistance.Get(ContentUnlockType.Boltsmith).Update(true);
		ChestInfoPersistance.Get(ContentUnlockType.Guardians).Update(true);
		Set(Crystal, 300);
		Set(Magic_1, 1);
		GameplayRewardsManager.IncrementProgress(GameplayRewardType.KillAnyEnemy, 200);
		// Each button must open its scene and "back" must return to the same armory instance.
		foreach (var (button, scene) in new[] { ("GoToSkills", "SkillTreeScene"), ("GoToRockSmith", "RockSmithScene"),
			("GoToGuardianSpirits", "GuardianScene"), ("GoToShop", "ShopTypeScene"), ("GoToRewards", "RewardScene"),
			("GoToGame", "ChooseLevelScene") })
		{
			Run("call ArmoryScene." + button);
			Assert.Equal(scene, ScreenManager.Instance.CurrentScene.name);
			Run("back");
			Assert.Same(armory, ScreenManager.Instance.CurrentScene);
		}
		Assert.False(armory.elementalLock.activeSelf || armory.spiritsLock.activeSelf);
		Assert.True(armory.affordedSkillIndicator.activeSelf && armory.affordedGuardianIndicator.activeSelf
			&& armory.rewardToClaimIndicator.activeSelf);
		Run("back");
		Assert.IsType<MainMenuScene>(ScreenManager.Instance.CurrentScene);
	}

	[Fact]
	public void BoltsmithSellsAnEnchantmentAndItsPriceGrows()
	{
		ChestInfoPersistance.Get(ContentUnlockType.Boltsmith).Update(true);
		ToArmory(300);
		Run("call ArmoryScene.GoToRockSmith");
		var smith = Scene<RockSmithScene>();
		Assert.Equal("{TC}100", smith.FirePriceLabel.text);
		Run("call RockSmithScene.BuyFireSkill");
		Assert.Equal("BuyEnchantment", Popup);
		Assert.Contains("Name: Fire Enchantment", Run("show"));
		Run("call BuyEnchantmentPopup.Buy");
		Assert.Null(Popup);
		// 300 less 100 leaves 200; the fire price then rises to 120 while ice stays at 100, so
		// prices grow per enchantment.
		Assert.Equal((1, 200), (Owned(Skill_Fire), Owned(Crystal)));
		Assert.Equal(("1", "{TC}120", "{TC}100"), (smith.FireAmountLabel.text, smith.FirePriceLabel.text, smith.IcePriceLabel.text));
		Run("call RockSmithScene.BuyFireSkill");
		Run("call BuyEnchantmentPopup.Buy");
		// 200 less the second price of 120 leaves 80.
		Assert.Equal((2, 80), (Owned(Skill_Fire), Owned(Crystal)));
	}

	[Fact]
	public void HiredGuardianIsPaidOwnedAndShownAsHired()
	{
		ChestInfoPersistance.Get(ContentUnlockType.Guardians).Update(true);
		ToArmory(300);
		Set(Magic_1, 1);
		Run("call ArmoryScene.GoToGuardianSpirits");
		var george = Find<GuardianButton>();
		Assert.Equal(("George", "{TC}300 {M1}1"), (george.name.text, george.price.text));
		Assert.True(george.canAffordIndicator.activeSelf);
		Assert.False(george.equiped.activeSelf);
		Run("call GuardianButton.Clicked #1");
		var panel = Scene<GuardianScene>().GuardianDescriptionPanel;
		Assert.True(panel.buyButtons.activeSelf);
		Run("call GuardianDescriptionPanel.Buy");
		Assert.True(InventoryManager.HasOwned(UpgradeItemType.Guardian_George));
		// George's price of 300 crystals and one Magic_1 uses up both balances exactly.
		Assert.Equal((0, 0), (Owned(Crystal), Owned(Magic_1)));
		// Fetched again so the checks below read the guardian button that is current after the
		// purchase.
		george = Find<GuardianButton>();
		Assert.True(george.equiped.activeSelf);
		Assert.False(george.priceBar.activeSelf || george.canAffordIndicator.activeSelf);
		Run("call GuardianButton.Clicked #1");
		Assert.True(panel.maxedButtons.activeSelf);
		Assert.False(panel.buyButtons.activeSelf);
		Assert.Equal(1, GameplayRewardsManager.GetProgress(GameplayRewardType.HireGuardianSpirit));
	}

	[Fact]
	public void CrystalPackIsBoughtWithRubiesAndARubyPackDeclinedOrUnverifiedGrantsNothing()
	{
		ToArmory();
		Set(Ruby, 25);
		Run("call ArmoryScene.GoToShop");
		Run("call ShopTypeScene.GoToValuables");
		Run("call CrystalPackButton.Clicked #1");
		var panel = Scene<ShopScene>().ShopDescriptionPanel;
		Assert.Equal(("Crystal Pouch", "{R}20"), (panel.nameLabel.text, panel.buyButtonPrice.text));
		Run("call ShopDescriptionPanel.Buy");
		Assert.False(panel.gameObject.activeSelf);
		// 25 rubies less 20 leaves 5, and the pouch adds 500 crystals.
		Assert.Equal((500, 5), (Owned(Crystal), Owned(Ruby)));
		Assert.Contains("PaymentDeclined", Run("call RubyPackButton.Clicked #1"));
		Assert.Equal((500, 5), (Owned(Crystal), Owned(Ruby)));
		// StorePays is static and outlives this test, so the finally block resets it even if the
		// assertion fails.
		UnityPurchasing.StorePays = true;
		try
		{
			Assert.Contains("Invalid receipt", Run("call RubyPackButton.Clicked #1"));
		}
		finally
		{
			UnityPurchasing.StorePays = false;
		}
		// A paid store answer with an invalid receipt changes no balance.
		Assert.Equal((500, 5), (Owned(Crystal), Owned(Ruby)));
	}

	[Fact]
	public void ReachedRewardTierIsClaimedOnce()
	{
		ToArmory();
		GameplayRewardsManager.IncrementProgress(GameplayRewardType.ImproveSkills, 1);
		Run("call ArmoryScene.GoToRewards");
		// FindObjectsOfType is indexed from 0, so index 6 is the slot that "#7" claims.
		static RewardSlot Slot() => Object.FindObjectsOfType<RewardSlot>()[6];
		Assert.Equal("Learn new tricks", Slot().descriptionLabel.text);
		Assert.True(Slot().claimButton.activeSelf);
		Assert.Equal("{R}5", Slot().rewardLabel.text);
		Run("call RewardSlot.Claim #7");
		Assert.Equal(5, Owned(Ruby));
		// A second claim of the same tier adds no rubies.
		Run("call RewardSlot.Claim #7");
		Assert.Equal(5, Owned(Ruby));
		Assert.False(Slot().claimButton.activeSelf);
		// After the claim the slot moves to its next tier: progress is out of 10 and the reward is
		// 10 rubies.
		Assert.Equal(("Skills improved: 1/10", "{R}10"), (Slot().progressLabel.text, Slot().rewardLabel.text));
	}

	/// <summary>Types a key in the rewards screen's gift popup and shows what the game answers.</summary>
	string Redeem(string key)
	{
		// The key is typed into the popup before Redeem, and the one-second wait lets the answer
		// appear before "show" reads it.
		Run("call RewardScene.OpenKeyPopup");
		Run("type " + key);
		Run("call GiftKeyPopup.Redeem");
		Wait(1);
		return Run("show");
	}

	[Fact]
	public void GiftKeyGrantsItsRewardOnceAndUnknownKeysAreRefused()
	{
		ToArmory();
		Run("call ArmoryScene.GoToRewards");
		Assert.Contains("Message: At the end of the rainbow", Redeem("Rainbow"));
		Assert.Equal("GiftReceived", Popup);
		Assert.Equal((200, 10), (Owned(Crystal), Owned(Ruby)));
		Run("call GiftReceivedPopup.Close");
		// "rainbow" in lower case counts as the key already used, so keys are matched without
		// regard to case.
		Assert.Contains("Status: You already used this key.", Redeem("rainbow"));
		Assert.Contains("Status: Invalid gift key.", Redeem("nosuchkey"));
		Assert.Equal((200, 10), (Owned(Crystal), Owned(Ruby)));
	}

	[Fact]
	public void SingleUseGiftKeyWorksOnce()
	{
		ToArmory();
		Run("call ArmoryScene.GoToRewards");
		Assert.Contains("Message: A gift for the first", Redeem("FIRSTLIGHT"));
		Assert.True(InventoryManager.HasOwned(UpgradeItemType.SuperiorWealth));
		Assert.Equal(50, Owned(Ruby));
		Run("call GiftReceivedPopup.Close");
		// Redeeming the key a second time is refused, and the ruby balance stays at 50.
		Assert.Contains("Status: This gift was already redeemed", Redeem("FIRSTLIGHT"));
		Assert.Equal(50, Owned(Ruby));
	}
}
