/*
 * Checks the game's rule code directly: stat multipliers, skill prices, currency exchange, map
 * unlocks, star merging, reward tiers, rail paths and wheel contents. Most tests change state
 * through the same calls the screens make, such as UpgradeRank, GrantOwned and persistence Update,
 * and then read the managers back. Stats are cached, so several asserts check that a rank change
 * or a cleared skill shows up in the next calculation. Each test begins on the fresh save that
 * GameTest prepares.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The rules the game's jobs rest on, through the game's own API as its screens use it.</summary>
public class RulesTests : GameTest
{
	/// <summary>
	/// Upgrades one rank at a time, so each rank is paid and recorded in turn; it does nothing if
	/// the skill is already at or above the rank.
	/// </summary>
	static void Rank(SkillInfo skill, int rank)
	{
		while (skill.currentRank < rank)
			skill.UpgradeRank();
	}

	[Fact]
	public void StatsMergeLearnedSkillsAndGuardians()
	{
		// With no skills, a hit does 10 damage and attacks come 1 second apart.
		Assert.Equal(10f, StatsCalculator.CalculateHitDamage(false, false, false, false, false, false, false, 1f), 3);
		Assert.Equal(1.0, StatsCalculator.CalculateAttackRate(false).TotalSeconds, 3);

		Rank(Skill(1), 1); // damage x1.1
		Assert.Equal(11f, StatsCalculator.CalculateHitDamage(false, false, false, false, false, false, false, 1f), 3);
		// Rank 2 gives base damage 13 (10 × 1.3), which the asserts below build on.
		Rank(Skill(1), 2); // x1.3: the cache is refreshed on a rank change
		Rank(Skill(6), 1); // first hit x1.3
		Rank(Skill(3), 1); // small bolt x1.2
		Rank(Skill(27), 1); // last shield x1.3
		Assert.Equal(13f * 1.3f, StatsCalculator.CalculateHitDamage(true, false, false, false, false, false, false, 1f), 3);
		// The sixth flag scales a hit to 0.3 and small bolt adds × 1.2: 13 × 0.3 × 1.2 = 4.68.
		Assert.Equal(13f * 0.3f * 1.2f, StatsCalculator.CalculateHitDamage(false, false, false, false, false, true, false, 1f), 3);
		// With the seventh flag also set, the 0.3 factor drops out and only the × 1.2 remains.
		Assert.Equal(13f * 1.2f, StatsCalculator.CalculateHitDamage(false, false, false, false, false, true, true, 1f), 3);
		// The first three flags together multiply in a factor of 2 plus both × 1.3 bonuses: 13 × 2
		// × 1.69 = 43.94.
		Assert.Equal(13f * 2 * 1.3f * 1.3f, StatsCalculator.CalculateHitDamage(true, true, true, false, false, false, false, 1f), 3);
		// The last argument scales the whole result, so 0 gives 0 whatever bonuses apply.
		Assert.Equal(0f, StatsCalculator.CalculateHitDamage(true, true, false, false, false, false, false, 0f));
		Rank(Skill(1), 4); // augmented: x2
		// The augmented rank replaces the earlier multiplier instead of stacking with it: 10 × 2 =
		// 20, not 26.
		Assert.Equal(20f, StatsCalculator.CalculateHitDamage(false, false, false, false, false, false, false, 1f), 3);

		Rank(Skill(4), 1); // rate x1.1
		Rank(Skill(28), 1); // last shield rate x1.1
		// The attack rate is returned as the time between attacks, so × 1.1 speed gives 1 / 1.1 ≈
		// 0.909 s.
		Assert.Equal(1 / 1.1, StatsCalculator.CalculateAttackRate(false).TotalSeconds, 3);
		// With the last-shield flag the two rate bonuses multiply to 1.21, giving ≈ 0.826 s.
		Assert.Equal(1 / 1.21, StatsCalculator.CalculateAttackRate(true).TotalSeconds, 3);

		Rank(Skill(30), 1); // elemental damage x1.2
		Rank(Skill(33), 1); // on marked x1.2
		Assert.Equal(1.2f, StatsCalculator.CalculateElementalDamageFactor(false), 3);
		// Both elemental bonuses stack: 1.2 × 1.2 = 1.44, while the effect factor stays 1.
		Assert.Equal(1.44f, StatsCalculator.CalculateElementalDamageFactor(true), 3);
		Assert.Equal(1f, StatsCalculator.CalculateElementalEffectFactor(true), 3);

		Rank(Skill(5), 1); // +3 bolts
		Rank(Skill(9), 1); // +2 shields
		Assert.Equal(8, StatsCalculator.CalculateStartingBoltCount());
		InventoryManager.GrantOwned(UpgradeItemType.SuperiorSupply);
		// SuperiorSupply doubles the starting bolts from 8 to 16.
		Assert.Equal(16, StatsCalculator.CalculateStartingBoltCount());
		Assert.Equal(14, StatsCalculator.CalculateStartingShieldCount());

		Skill(1).ClearSkill();
		// Clearing the skill brings damage back to 10, so the cache is refreshed when a skill is
		// cleared too.
		Assert.Equal(10f, StatsCalculator.CalculateHitDamage(false, false, false, false, false, false, false, 1f), 3);
	}

	[Fact]
	public void SkillPricesFollowPurchaseOrderAndRank()
	{
		SkillInfo first = Skill(1), second = Skill(4), third = Skill(5);
		// The first skill bought costs 100 crystals, the second 150 and the third 200, whichever
		// skill it is.
		Assert.Equal("{TC}100", first.getUpgradeCost().ToString());
		first.UpgradeRank();
		Assert.Equal("{TC}150", second.getUpgradeCost().ToString());
		second.UpgradeRank();
		Assert.Equal("{TC}200", third.getUpgradeCost().ToString());
		Assert.Equal("{TC}200", first.getUpgradeCost().ToString()); // order 0 price x next rank
		Assert.Equal("{TC}300", second.getUpgradeCost().ToString());
		Rank(first, 3);
		// From rank 4 on, a skill costs rubies instead of crystals.
		Assert.Equal("{R}30", first.getUpgradeCost().ToString());
		first.UpgradeRank();
		Rank(second, 3);
		Assert.Equal("{R}40", second.getUpgradeCost().ToString());
		// First skill ranks 1–3 cost 100 + 200 + 300 = 600; second skill ranks 1–3 cost 150 + 300
		// + 450 = 900.
		Assert.Equal(600 + 900, SkillPriceManager.GetCrystalsAlreadySpent());
		// The only ruby spend is the first skill's rank 4, at 30 rubies.
		Assert.Equal(30, SkillPriceManager.GetRubiesAlreadySpent());
	}

	[Fact]
	public void AttemptBuyExchangesEveryShortPriceOfAMixedPrice()
	{
		Run("call ScreenManager.SwitchScene GuardianScene");
		Set(InventoryItemType.Crystal, 100);
		Set(InventoryItemType.Ruby, 12);
		Run("call GuardianButton.Clicked #1"); // 300 crystals and 1 acorn
		Run("call GuardianDescriptionPanel.Buy");
		// Being short of crystals and missing the acorn opens the ruby-exchange popup instead of
		// buying.
		Assert.Equal("BuyWithRubys", OpenPopup.name);
		// 200 crystals at pouch rate 20/500 = 8, one acorn at ceil(10/3) = 4
		Assert.Equal("{R}12", ((BuyWithRubysPopup)OpenPopup).price.text);
		Assert.False(InventoryManager.HasOwned(UpgradeItemType.Guardian_George));
		Run("call BuyWithRubysPopup.Buy");
		Assert.True(InventoryManager.HasOwned(UpgradeItemType.Guardian_George));
		// The 100 crystals owned are used, only the shortfall is exchanged, and the 12 rubies
		// exactly cover it.
		Assert.Equal(new[] { 0, 0, 0 }, new[] { InventoryItemType.Crystal, InventoryItemType.Ruby, InventoryItemType.Magic_1 }.Select(Owned));
	}

	[Fact]
	public void ShortRubyPriceOffersTheSmallestPackThatCoversIt()
	{
		Run("call ScreenManager.SwitchScene ShopTypeScene");
		Run("call ShopTypeScene.GoToMagicItems");
		Wait(0.5f);
		Set(InventoryItemType.Ruby, 30);
		Run("call MagicItemButton.Clicked #5"); // 80 rubies
		Run("call ShopDescriptionPanel.Buy");
		// Being short of rubies offers a ruby pack instead of an exchange.
		Assert.Equal("OutOfRubys", OpenPopup.name);
		// the 50 missing rubies: the smallest pack that covers them
		Assert.Contains("Ruby Handful", ((OutOfRubysPopup)OpenPopup).description.text);
		// Nothing is spent while the pack offer is open.
		Assert.Equal(30, Owned(InventoryItemType.Ruby));
	}

	[Fact]
	public void MapUnlocksAnEntryOnceThePreviousIsDoneAndWorldsByStars()
	{
		var infos = LevelsManager.LevelInfos;
		var chest = (ChestLevelInfo)infos[1];
		// The map's second entry is the Boltsmith chest that follows 1-1.
		Assert.Equal(ContentUnlockType.Boltsmith, chest.UnlockType);
		Assert.True(LevelsManager.IsUnlocked(infos[0]));
		Assert.False(LevelsManager.IsUnlocked(chest));
		// A stored defeat earns no victory star, so the chest stays locked.
		LevelStarsPersistance.Get("1-1").Update(false, false, false); // a defeat
		Assert.False(LevelsManager.IsUnlocked(chest));
		// The victory star alone is enough to unlock the next entry.
		LevelStarsPersistance.Get("1-1").Update(true, false, false);
		Assert.True(LevelsManager.IsUnlocked(chest));
		Assert.False(LevelsManager.IsUnlocked(infos[2]));
		ChestInfoPersistance.Get(ContentUnlockType.Boltsmith).Update(true);
		Assert.True(LevelsManager.IsUnlocked(infos[2]));
		Assert.Same(infos[2], LevelsManager.NextLevel(chest));
		// The last entry on the map has no next level.
		Assert.Null(LevelsManager.NextLevel(infos.Last()));

		var levels = infos.OfType<PlayLevelInfo>().Select(x => x.LevelData.LevelId).ToArray();
		// The scene object is fetched once and read again after each switch back to the map.
		var scene = ScreenManager.Instance.scenes.OfType<ChooseLevelScene>().First();
		foreach (var (stars, w2Open, w3Open, maxPos) in new[] { (11, false, false, 1580), (12, true, false, 3580), (32, true, true, 5580) })
		{
			// Gives out stars level by level, up to the total: for 11 that is levels 0–3 with 3 +
			// 3 + 3 + 2 stars. Saved stars are only merged, so each round just adds to the last.
			for (var i = 0; i * 3 < stars; i++)
				LevelStarsPersistance.Get(levels[i]).Update(true, i * 3 + 1 < stars, i * 3 + 2 < stars);
			Assert.Equal(stars, LevelStarsPersistance.TotalEarnedStars());
			Run("call ScreenManager.SwitchScene ChooseLevelScene");
			Assert.Equal(stars + "/12", scene.W2LockCounts.text);
			Assert.Equal(w2Open, scene.W2Unlock.activeSelf);
			Assert.NotEqual(w2Open, scene.W2Lock.activeSelf);
			Assert.Equal(w3Open, scene.W3Unlock.activeSelf);
			// The map's drag limit grows by 2000 each time a world opens.
			Assert.Equal(maxPos, scene.draggableView.maxPos);
		}
	}

	[Fact]
	public void StarsMergeOneByOneAndNeverDrop()
	{
		LevelStarsPersistance.Get("1-2").Update(true, false, true);
		Assert.Equal(2, LevelStarsPersistance.Get("1-2").StarCount);
		// Later results without a star never take away one that was earned.
		LevelStarsPersistance.Get("1-2").Update(false, true, false);
		LevelStarsPersistance.Get("1-2").Update(false, false, false);
		var stars = LevelStarsPersistance.Get("1-2");
		Assert.True(stars.VictoryStar && stars.AccuracyStar && stars.FlawlessStar);
		Assert.Equal(3, stars.StarCount);
		// A level that was never played reads as zero stars.
		Assert.Equal(0, LevelStarsPersistance.Get("1-3").StarCount);
		// The total adds up every level, here just the three stars of 1-2.
		Assert.Equal(3, LevelStarsPersistance.TotalEarnedStars());
	}

	[Fact]
	public void GameplayRewardStateFollowsProgressAndClaimedTier()
	{
		const GameplayRewardType type = GameplayRewardType.HireGuardianSpirit; // tiers 1, 4, 9, 12
		// Reads the progress again on each call, so every assert sees the current state.
		GameplayRewardProgress Read() => GameplayRewardsManager.GetAllRewardsProgress().First(x => x.meta.type == type);

		Assert.Equal((GameplayReward.State.Progressing, 0, 1), (Read().state, Read().start, Read().target));
		Assert.False(GameplayRewardsManager.HasUnclaimed());
		GameplayRewardsManager.IncrementProgress(type, 1);
		// Reaching the first target makes the tier unclaimed until it is claimed.
		Assert.Equal(GameplayReward.State.Unclaimed, Read().state);
		Assert.True(GameplayRewardsManager.HasUnclaimed());
		GameplayRewardsManager.IncrementLevelClaimed(type);
		// Claiming moves to the next tier, whose range runs from the old target, 1, to the next
		// one, 4.
		Assert.Equal((GameplayReward.State.Progressing, 1, 4), (Read().state, Read().start, Read().target));
		GameplayRewardsManager.IncrementProgress(type, 20);
		GameplayRewardsManager.IncrementLevelClaimed(type);
		GameplayRewardsManager.IncrementLevelClaimed(type);
		// Progress 21 is past every target, so after two more claims the 9–12 tier is unclaimed
		// straight away.
		Assert.Equal((GameplayReward.State.Unclaimed, 9, 12), (Read().state, Read().start, Read().target));
		GameplayRewardsManager.IncrementLevelClaimed(type);
		// Claiming the last tier leaves it Done, with start and target both 12.
		Assert.Equal((GameplayReward.State.Done, 12, 12), (Read().state, Read().start, Read().target));
		Assert.False(GameplayRewardsManager.HasUnclaimed());
	}

	[Fact]
	public void RailPathMeasuresItsCurvesAndEndsOnTheLastPoint()
	{
		var path = new RailPath(new[]
		{
			new Vector2(0, 0), new Vector2(100, 0), new Vector2(200, 0), new Vector2(300, 0),
			new Vector2(300, 0), new Vector2(300, 100), new Vector2(300, 200), new Vector2(300, 300),
		});
		// Two straight 300-long curves, sharing the point (300, 0), give a total length of 600.
		Assert.Equal(600f, path.RailLength, 0);
		Assert.Equal(new Vector2(300, 300), path.GetPositionByProgress(1));
		// Progress above 1 and distances past the length both stop at the last point.
		Assert.Equal(new Vector2(300, 300), path.GetPositionByProgress(2));
		Assert.Equal(new Vector2(300, 300), path.GetPositionByDistance(700));
		// Progress 0.75 is distance 450, which is 150 along the second curve.
		var onSecond = path.GetPositionByProgress(0.75f);
		Assert.Equal(300f, onSecond.x, 0);
		Assert.Equal(150f, onSecond.y, 0);
		Assert.Equal(new Vector2(0, 0), path.GetPositionByDistance(0));
		Assert.Equal(25f, path.GetPositionByDistance(25).x, 0);
		// Both distances fall on the second curve (47.5 and 152.5 along it), so 105 of distance
		// becomes 105 of height.
		Assert.Equal(105f, path.GetPositionByDistance(452.5f).y - path.GetPositionByDistance(347.5f).y, 0);
		var progress = new RailPathProgress(path);
		progress.SetTotalProgress(0.5f);
		Assert.Equal(300f, progress.Distance, 1);
		// Advancing past the end returns false, and progress stays at 1.
		Assert.False(progress.AdvanceCurrentPath(1e6f));
		Assert.Equal(1f, progress.GetTotalProgress());
	}

	[Fact]
	public void DailyWheelRewardsGrowWithTheStreakDay()
	{
		static string Main(ItemGrant g) => g.ItemType + " " + g.Amount;
		var none = DailySpinRewardsManager.RewardsForDay(0);
		// Slots 0 and 4 hold the larger rewards; on day 0 they are 50 crystals and 1 ruby.
		Assert.Equal(new[] { "Crystal 50", "Ruby 1" }, new[] { Main(none[0]), Main(none[4]) });
		var first = DailySpinRewardsManager.RewardsForDay(1);
		Assert.Equal(new[] { "Crystal 500", "Crystal 300" }, new[] { Main(first[0]), Main(first[4]) });
		// On day 1, every slot other than 0 and 4 holds 100 or 200 and none of them is mighty.
		Assert.All(first.Where((_, i) => i % 4 != 0), x => Assert.Contains(x.Amount, new[] { 100, 200 }));
		Assert.All(first.Where((_, i) => i % 4 != 0), x => Assert.False(x.IsMighty));
		Assert.Equal("Crystal 1400", Main(DailySpinRewardsManager.RewardsForDay(7)[0]));
		var late = DailySpinRewardsManager.RewardsForDay(8);
		// From day 8, slot 2 joins the ruby rewards.
		Assert.Equal(new[] { "Crystal 2000", "Ruby 20", "Ruby 10" }, new[] { Main(late[0]), Main(late[2]), Main(late[4]) });
		Assert.Contains(late[6].ItemType, new[] { InventoryItemType.Magic_3, InventoryItemType.Magic_4, InventoryItemType.Magic_5 });
	}

	[Fact]
	public void LevelWheelRewardsFollowTheLevel()
	{
		// Formats chosen slots as type and amount, with "!" marking a mighty reward.
		static string Slots(ItemGrant[] r, params int[] at) => string.Join(", ", at.Select(i => r[i].ItemType + " " + r[i].Amount + (r[i].IsMighty ? "!" : "")));
		var early = LevelSpinRewardsManager.RewardsForLevel("1-3");
		Assert.Equal("Crystal 50, Ruby 1!", Slots(early, 0, 4));
		Assert.All(early.Where((_, i) => i % 4 != 0), x => Assert.Contains(x.Amount, new[] { 10, 20 }));
		var fourth = LevelSpinRewardsManager.RewardsForLevel("1-4");
		Assert.Equal("Crystal 100!, Ruby 2!", Slots(fourth, 0, 4));
		// From 1-4, the smaller slots range from 10 to 30 instead of 10 or 20.
		Assert.All(fourth.Where((_, i) => i % 4 != 0), x => Assert.InRange(x.Amount, 10, 30));
		Assert.Equal("Crystal 400!, Ruby 4!, Magic_1 2!", Slots(LevelSpinRewardsManager.RewardsForLevel("1-8"), 0, 3, 5));
		var last = LevelSpinRewardsManager.RewardsForLevel("4-30");
		Assert.Equal("Magic_5 2!, Ruby 10!, Magic_5 2!, Crystal 2500!", Slots(last, 0, 2, 4, 6));
		// In the last level every odd slot holds between 300 and 500.
		Assert.All(last.Where((_, i) => i % 2 == 1), x => Assert.InRange(x.Amount, 300, 500));
	}
}
