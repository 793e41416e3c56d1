/*
 * Drives the game the way a player does, through text commands and the game's own saved state, and
 * checks what the screens show and what the inventory holds afterwards. Each test starts from the
 * fresh save and scene that GameTest builds. Several tests call Start() partway through to reopen
 * the game on the same save folder and check that settings, stars and currencies survive. Wheel
 * popups are checked by one shared helper: it compares full inventory snapshots taken before and
 * after a spin, so any extra or missing grant fails the test.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>A player's way through the game: menu, first level, map, chests, results and the daily popups.</summary>
public class ProgressTests : GameTest
{
	/// <summary>
	/// Holds one owned count per InventoryItemType in enum order; AssertWheelGrants indexes it by
	/// each type's int value.
	/// </summary>
	static int[] Counts() => Enum.GetValues<InventoryItemType>().Select(InventoryManager.GetOwnedCount).ToArray();

	/// <summary>
	/// Single throws unless exactly one button on the map carries the id.
	/// </summary>
	static PlayLevelButton Level(string id) =>
		UnityEngine.Object.FindObjectsOfType<PlayLevelButton>().Single(x => x.Info.LevelData.LevelId == id);

	/// <summary>
	/// Locked map buttons are tinted so that their red channel is exactly 0.1.
	/// </summary>
	static bool Locked(PlayLevelButton button) => button.image.color.r == 0.1f;

	/// <summary>Moves the saved time of the last daily reward back, as if that much time had passed.</summary>
	static void HoursPass(int hours) =>
		ES.Save("DailyRewardsLastDay", ES.LoadDateTime("DailyRewardsLastDay").Value.AddHours(-hours));

	/// <summary>
	/// Spins the open wheel and checks that it granted what stopped under its pointer and nothing
	/// else, against the counts taken before it opened.
	/// </summary>
	void AssertWheelGrants(int[] before)
	{
		// The wheel popup must already be open; this helper only spins it.
		Assert.Contains("popup: SpinShield", Run("show"));
		Run("call SpinShieldPopup.StartRoll");
		// 3.5 seconds of game time lets the wheel stop before its angle is read.
		Wait(3.5f);
		var circle = Find<RewardCircle>();
		// The wheel has eight 45° slots, so the angle rounds to a slot index and wraps: z = 90
		// gives slot 2, and z = 359 rounds to 8, which wraps to slot 0.
		var icon = circle.rewardIcons[Mathf.RoundToInt(circle.wheel.localEulerAngles.z / 45) % 8];
		// Maps the slot's sprite back to an item type; Single fails if no type, or more than one,
		// uses that sprite.
		var type = Enum.GetValues<InventoryItemType>().Single(x => x.GetSpriteName() == icon.sprite.spriteName);
		before[(int)type] += int.Parse(icon.countLabel.text);
		// Comparing the whole array also catches grants of any type other than the one under the
		// pointer.
		Assert.Equal(before, Counts());
		Assert.Contains("Button: Spin again", Run("show"));
	}

	[Fact]
	public void MainMenuKeepsSoundAndMusicTogglesAcrossARestart()
	{
		Wait(1);
		Assert.True(Find<MusicManager>().audioSource.isPlaying);
		// Both toggles are turned off, so music and sound effects should stop.
		Run("call MainMenuScene.ToggleSound");
		Run("call MainMenuScene.ToggleMusic");
		Wait(1);
		Assert.False(Find<MusicManager>().audioSource.isPlaying);

		// Reopens the game on the same save, so only persisted settings can keep the toggles off.
		Start();
		Wait(1);
		var menu = Find<MainMenuScene>();
		// An alpha of 0.1 is how the menu draws a toggle that is off; 156 shows that 1 means on.
		Assert.Equal(0.1f, menu.soundSprite.alpha);
		Assert.Equal(0.1f, menu.musicSprite.alpha);
		Assert.False(Find<MusicManager>().audioSource.isPlaying);
		// Sound effects stay silent after the restart too, not just the music.
		Assert.False(SoundsManager.Instance.Play("ButtonClick").isPlaying);
		Run("call MainMenuScene.ToggleMusic");
		Wait(1);
		Assert.True(Find<MusicManager>().audioSource.isPlaying);
		Assert.Equal(1f, menu.musicSprite.alpha);
	}

	[Fact]
	public void FirstPlayIsTheTutorialLevelTalkedThroughThenWonByTaps()
	{
		Run("call MainMenuScene.Play");
		Wait(1);
		Assert.Contains("Dialogue: [251806]Demons!", Run("show"));
		Run("call MascottController.TextTouched");
		Assert.Contains("Dialogue: [251806]Each one that gets through", Run("show"));
		// Four more dialogue lines follow, and the game stays paused while each one is shown.
		for (var i = 0; i < 4; i++)
		{
			Assert.True(GamePlayScene.Instance.IsPaused);
			Run("call MascottController.TextTouched");
		}
		Wait(1);
		Assert.False(GamePlayScene.Instance.IsPaused);
		var bolts = 0;
		// The counter caps the loop at 40 half-second rounds, so a result that never appears fails
		// at the asserts instead of hanging.
		while (!ResultShown && bolts++ < 40)
		{
			var enemy = UnityEngine.Object.FindObjectsOfType<Enemy>().FirstOrDefault(x => x.IsAlive);
			if (enemy != null)
			{
				// The tap command takes screen coordinates, so the enemy's world position is
				// projected through the main camera first.
				var point = Camera.main.WorldToScreenPoint(enemy.transform.position);
				Run(FormattableString.Invariant($"tap {point.x} {point.y}"));
			}
			Wait(0.5f);
		}
		Assert.Equal(5, LivesBar.Instance.ShieldsLeft());
		Assert.Contains("Title: Victory!", Run("show"));
		// After five more seconds the Continue button is expected in the shown text.
		Wait(5);
		Assert.Contains("Button: Continue", Run("show"));
		Run("call GameEndedResultPopup.GoToNextLevel");
		Assert.Contains("scene: ChooseLevelScene", Run("show"));
		// Winning the tutorial level moves the tutorial to t1_MissionFinished and saves three
		// stars for 1-1.
		Assert.Equal(TutorialProgress.t1_MissionFinished, TutorialPersistance.Value);
		Assert.Equal(3, LevelStarsPersistance.Get("1-1").StarCount);
	}

	[Fact]
	public void LevelMapShowsLocksAndSavedStars()
	{
		// On a fresh save, 1-1 is under mist with no stars, 1-2 is locked and world 2 shows 0
		// stars out of 12.
		Run("call ScreenManager.SwitchScene ChooseLevelScene");
		Assert.True(Level("1-1").mist.activeSelf);
		Assert.False(Level("1-1").stars.gameObject.activeSelf);
		Assert.True(Locked(Level("1-2")));
		Assert.Equal("0/12", Find<ChooseLevelScene>().W2LockCounts.text);

		// Saves two stars for 1-1 directly; the restart makes the map read them back from the
		// save.
		LevelStarsPersistance.Get("1-1").Update(true, true, false);
		Start();
		Run("call ScreenManager.SwitchScene ChooseLevelScene");
		// The star strip is 90 per star: 180 here for two stars, and 270 in ARestartKeepsTheSave
		// for three.
		Assert.Equal(180, Level("1-1").stars.width);
		Assert.Equal(Color.white, Find<ChestButton>().chest.color);
		Assert.False(Locked(Level("1-1")));
		Assert.True(Locked(Level("1-2")));
		// The world 2 counter counts the saved stars, 2 of the 12 it needs.
		Assert.Equal("2/12", Find<ChooseLevelScene>().W2LockCounts.text);
	}

	[Fact]
	public void BoltsmithChestMovesTheTutorialAndAGiftChestSpinsItsWheel()
	{
		// Setting the tutorial stage and 1-1's stars directly skips playing the tutorial level.
		TutorialPersistance.Update(TutorialProgress.t1_MissionFinished);
		LevelStarsPersistance.Get("1-1").Update(true, true, true);
		Run("call MainMenuScene.Play");
		Run("call ChestButton.Clicked");
		Wait(0.1f);
		Assert.Contains("Name: Boltsmith", Run("show"));
		// Opening the Boltsmith chest moves the tutorial to t2_GiftResolved and grants two each of
		// the fire, shock and ice skills.
		Assert.Equal(TutorialProgress.t2_GiftResolved, TutorialPersistance.Value);
		Assert.Equal(new[] { 2, 2, 2 }, new[] { InventoryItemType.Skill_Fire, InventoryItemType.Skill_Shock, InventoryItemType.Skill_Ice }
			.Select(InventoryManager.GetOwnedCount));
		Run("call ContentUnlockPopup.Close");
		Assert.Contains("scene: SkillTreeScene", Run("show"));

		// With every level up to 1-8 beaten and its chests claimed, the third chest button opens a
		// gift wheel.
		BeatenUpTo("1-8");
		Run("call ScreenManager.SwitchScene ChooseLevelScene");
		var before = Counts();
		Run("call ChestButton.Clicked #3");
		Wait(0.1f);
		AssertWheelGrants(before);
		Run("call SpinShieldPopup.Close");
		Assert.Equal("chestOpened", UnityEngine.Object.FindObjectsOfType<ChestButton>()[2].chest.spriteName);
	}

	[Fact]
	public void ResultMergesStarsGrantsCrystalsAndOffersTheNextLevel()
	{
		BeatenUpTo("1-2");
		// A Guardian_Minefield is granted so the level can be won just by waiting.
		InventoryManager.GrantOwned(UpgradeItemType.Guardian_Minefield); // mines kill enemies while time runs
		Run("call ScreenManager.SwitchScene ChooseLevelScene");
		Run("call PlayLevelButton.Clicked #2");
		var crystals = Owned(InventoryItemType.Crystal);
		// Polls for the result in 5-second steps, up to 150 seconds of game time.
		for (var i = 0; i < 30 && !ResultShown; i++)
			Wait(5);
		// The extra wait lets the result popup finish showing its reward and buttons.
		Wait(8);
		var shown = Run("show");
		Assert.Contains("Title: Victory!", shown);
		Assert.Contains("Button: Next level", shown);
		var reward = int.Parse(GamePlayScene.Instance.resultPopup.crystalRewardValue.text);
		Assert.True(reward > 0);
		// The crystal reward is already in the inventory once the popup shows.
		Assert.Equal(crystals + reward, Owned(InventoryItemType.Crystal));
		Assert.Equal(Color.black, GamePlayScene.Instance.resultPopup.flawless.GetComponent<UISprite>().color);
		// Three stars remain even though the flawless sprite is black: BeatenUpTo stored all three
		// earlier and stars never drop.
		Assert.Equal(3, LevelStarsPersistance.Get("1-2").StarCount);

		Run("call GameEndedResultPopup.GoToNextLevel");
		Assert.False(ResultShown);
		// Next level starts 1-3 right away and closes the result popup.
		Assert.Equal("1-3", WaveManager.Instance.CurrentLevelId);
	}

	[Fact]
	public void DailyRewardComesADayLaterAndTheBankFirstWithItsGuardian()
	{
		TutorialPersistance.Update(TutorialProgress.t3_BlockingTutorialsDone);
		Run("call MainMenuScene.Play");
		// The first session of a save shows no daily popup.
		Assert.Contains("popup: none", Run("show"));

		// Moving the saved time back 17 hours and restarting makes the next Play show the daily
		// reward, counted as one day passed.
		HoursPass(17);
		Start();
		Run("call MainMenuScene.Play");
		Assert.Contains("popup: DailyReward", Run("show"));
		Assert.Equal(1, DailyRewardsManager.DaysPassed);
		var before = Counts();
		Run("call DailyRewardsRollPopup.InitRoll");
		Wait(0.1f);
		AssertWheelGrants(before);
		Run("call SpinShieldPopup.Close");

		InventoryManager.GrantOwned(UpgradeItemType.Guardian_Bank);
		// This time the game is not restarted; entering the map after another 17 hours shows the
		// bank popup first.
		HoursPass(17);
		var rubies = Owned(InventoryItemType.Ruby);
		Run("call ScreenManager.SwitchScene ChooseLevelScene");
		Assert.Contains("popup: DailyBank", Run("show"));
		// The bank amount is the number that follows the ruby tag in the popup's message.
		var bank = int.Parse(Find<DailyBankPopup>().Message.text.Split("{R}")[1]);
		Assert.True(bank >= 1);
		// The rubies are added as soon as the bank popup is shown, before it is closed.
		Assert.Equal(rubies + bank, Owned(InventoryItemType.Ruby));
		Run("call DailyBankPopup.Close");
		// Closing the bank popup brings up the day's reward, now on day two.
		Assert.Contains("popup: DailyReward", Run("show"));
		Assert.Equal(2, DailyRewardsManager.DaysPassed);
	}

	[Fact]
	public void SpecialOfferSellsItsUpgradeAtTheDiscount()
	{
		// With 1-6 beaten the special offer pops up on the map; 300 rubies make sure it can be
		// paid for.
		BeatenUpTo("1-6");
		InventoryManager.GrantItems(InventoryItemType.Ruby, 300);
		Run("call ScreenManager.SwitchScene ChooseLevelScene");
		Assert.Contains("popup: SuperSpecialOffer", Run("show"));
		var offer = SpecialOfferManager.GetOfferType();
		// The price label carries a ruby tag, which is stripped before parsing.
		var price = int.Parse(Find<SuperSpecialOfferPopup>().itemPrice.text.Replace("{R}", ""));
		Run("call SuperSpecialOfferPopup.Buy");
		Assert.True(InventoryManager.HasOwned(offer));
		// Exactly the shown price is taken, and the purchase then moves to the shop screen.
		Assert.Equal(300 - price, Owned(InventoryItemType.Ruby));
		Assert.Contains("scene: ShopScene", Run("show"));
	}

	[Fact]
	public void FreeRollButtonsSpinAWheelAndStartTheHoursWait()
	{
		Run("call GameWidePopupController.Show FreeRollVideo");
		// The first roll on a new save is free right away.
		Assert.Contains("Timer: Now!", Run("show"));
		var before = Counts();
		Run("call FreeRollVideoPopup.ClickedPay");
		Wait(0.1f);
		AssertWheelGrants(before);
		Run("call SpinShieldPopup.Close");

		Run("call GameWidePopupController.Show FreeRollVideo");
		// After that roll the popup shows a countdown that starts at 59 minutes.
		Assert.Contains("Timer: 59:", Run("show"));
		InventoryManager.GrantItems(InventoryItemType.Ruby, 5);
		before = Counts();
		// While the countdown runs, paying takes 5 rubies, so the expected counts are lowered by
		// the 5 just granted.
		before[(int)InventoryItemType.Ruby] -= 5;
		Run("call FreeRollVideoPopup.ClickedPay");
		Wait(0.1f);
		AssertWheelGrants(before);
		Run("call SpinShieldPopup.Close");

		Run("call GameWidePopupController.Show FreeRollVideo");
		before = Counts();
		// Watching a video spins the wheel even while the countdown runs.
		Run("call FreeRollVideoPopup.ClickedWatch");
		Wait(0.1f);
		AssertWheelGrants(before);
	}

	[Fact]
	public void BackKeyClosesAPopupFirstElseGoesBackAScreen()
	{
		TutorialPersistance.Update(TutorialProgress.t3_BlockingTutorialsDone);
		Run("call MainMenuScene.OpenCredits");
		// Back closes the credits popup and stays on the menu without asking to quit.
		Run("back");
		var shown = Run("show");
		Assert.Contains("popup: none", shown);
		Assert.Contains("scene: MainMenuScene", shown);
		Assert.False(Engine.QuitRequested);
		Run("call MainMenuScene.Play");
		// Once the blocking tutorials are done, Play opens the armory rather than the map.
		Assert.Contains("scene: ArmoryScene", Run("show"));
		Run("back");
		Assert.Contains("scene: MainMenuScene", Run("show"));
		Run("back");
		// Back on the main menu, with no popup open, asks the engine to quit.
		Assert.True(Engine.QuitRequested);
	}

	[Fact]
	public void ARestartKeepsTheSave()
	{
		Run("call MainMenuScene.Play");
		Wait(1);
		// Skipping the tutorial still ends the level with a result popup, which leads on to the
		// map.
		Run("call GamePlayScene.SkipTutorialButton");
		Wait(5);
		Run("call GameEndedResultPopup.GoToNextLevel");

		Start();
		var shown = Run("show");
		// The currencies from the skipped tutorial level must be read back from the save after the
		// restart.
		Assert.Contains("Crystals: 80", shown);
		Assert.Contains("Rubies: 5", shown);
		Run("call MainMenuScene.Play");
		Assert.Contains("scene: ChooseLevelScene", Run("show"));
		// 270 is three stars at 90 each, so the skip saved a full three-star win for 1-1.
		Assert.Equal(270, Level("1-1").stars.width);
		Assert.Equal(Color.white, Find<ChestButton>().chest.color);
	}
}
