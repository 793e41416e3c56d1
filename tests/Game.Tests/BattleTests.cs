/*
 * End-to-end battle tests that play a level the way a player does, through GameTest's Run commands
 * ("call Type.Method", "hold x y seconds", "show", "back") and Wait, which advances game time in
 * seconds. The constructor seeds saved progress, and Play writes short waves into DataManager's
 * level data before opening that level from the main menu, armory and map. Enemies and Of read
 * WaveManager's living enemies. Shoot, Held and WaitFor turn enemy positions, screen points and
 * conditions into input and waiting. Each test then reads the "show" text, enemy state, sounds and
 * persistence to check what followed.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Battles played as a player plays them, after the tutorial, on levels whose waves are set short
/// through the game's own level data.
/// </summary>
public class BattleTests : GameTest
{
	/// <summary>
	/// Every test starts from the same saved progress: blocking tutorials done, 1-1 with all three
	/// stars, and Update(true) called on the Boltsmith chest's record.
	/// </summary>
	public BattleTests()
	{
		TutorialPersistance.Update(TutorialProgress.t3_BlockingTutorialsDone);
		LevelStarsPersistance.Get("1-1").Update(true, true, true);
		ChestInfoPersistance.Get(ContentUnlockType.Boltsmith).Update(true);
	}

	/// <summary>
	/// Builds one sub-wave with PathSpeed 60 and Intervals 3 fixed. By default it is one monster
	/// with no delay and zero skill timings, so Sub("Imp", 10, 2) is two 10-HP imps.
	/// </summary>
	static SubWaveData Sub(string type, int hp, int count = 1, float delay = 0, float skillDelay = 0, float skillInterval = 0) =>
		new SubWaveData { MonsterType = type, PathSpeed = 60, MonsterHP = hp, MonsterCount = count, Intervals = 3, Delay = delay,
			MonsterSkillDelay = skillDelay, MonsterSkillInterval = skillInterval };

	/// <summary>Gives the level these waves, then opens it from the map.</summary>
	void Play(string level, params SubWaveData[][] waves)
	{
		// Each params array becomes one WaveData, so Play("1-8", a, b) gives the level two waves,
		// which is what makes "Wave: 2/2" appear later.
		DataManager.Instance.LevelWaveData[level] = waves.Select(x => new WaveData { SubWaves = x }).ToArray();
		Run("call MainMenuScene.Play");
		Run("call ArmoryScene.GoToGame");
		// n is the level's 1-based position among the PlayLevelInfo entries, matching the "#n"
		// button index. A level missing from the list makes FindIndex return -1, so n would be 0.
		var n = LevelsManager.LevelInfos.OfType<PlayLevelInfo>().ToList().FindIndex(x => x.LevelData.LevelId == level) + 1;
		Run("call PlayLevelButton.Clicked #" + n);
	}

	/// <summary>A short hold on the enemy's body.</summary>
	void Shoot(Enemy enemy)
	{
		// Maps the enemy's visuals, not its root, into pixels through the main camera. Invariant
		// formatting with no decimals keeps the hold command's numbers culture-independent.
		var p = Camera.main.WorldToScreenPoint(enemy.visuals.transform.position);
		Run(FormattableString.Invariant($"hold {p.x:0} {p.y:0} 0.2"));
	}

	void WaitFor(Func<bool> done)
	{
		// Polls in 0.25-second steps, at most 1000 times (250 seconds of game time). It returns
		// quietly if the condition never holds, leaving the next assert to fail.
		for (var i = 0; i < 1000 && !done(); i++)
			Wait(0.25f);
	}

	/// <summary>
	/// Copies the list, so a test can index or hold it while the game adds and removes enemies.
	/// </summary>
	static Enemy[] Enemies => WaveManager.Instance.LeftEnemies.ToArray();

	/// <summary>
	/// Spawned enemies such as eggs and split dolls carry their own sub-wave data, so they can be
	/// picked out by type.
	/// </summary>
	static Enemy[] Of(string type) => Enemies.Where(x => x.subwaveData.MonsterType == type).ToArray();

	[Fact]
	public void HeldFireKillsAnEscapeCostsAShieldAndTheLevelEndsInVictoryOrDefeat()
	{
		Play("1-2", new[] { Sub("Imp", 10, 2) });
		Wait(5);
		// Single throws unless exactly one imp is out at 5 seconds, so this also checks that the
		// second imp trails the first.
		Shoot(Enemies.Single());
		Wait(1);
		Assert.Empty(Enemies); // the second imp is not out yet
		var shown = Run("show");
		Assert.Contains("Pending: 1", shown);
		Assert.Contains("Bolts: 5", shown); // the bolt that hit came back

		Wait(2);
		// After the first imp is shot, the second imp walks the whole road and escapes, which
		// costs the shield checked next.
		WaitFor(() => Enemies.Length == 0);
		Assert.Contains("Shields: 4", Run("show"));
		Wait(1.5f);
		Assert.Contains("Title: Victory!", Run("show"));
		Assert.True(LevelStarsPersistance.Get("1-2").VictoryStar);
		// Winning 1-2 for the first time leaves exactly one Crystal in the inventory.
		Assert.Equal(1, Owned(InventoryItemType.Crystal));

		Run("call GameEndedResultPopup.RetryLevel");
		Assert.Contains("Shields: 5", Run("show"));
		LivesBar.Instance.LooseLife(3); // two shields for two imps
		WaitFor(() => ResultShown);
		shown = Run("show");
		Assert.Contains("Title: Defeat", shown);
		Assert.Contains("Button: Retry", shown);
	}

	/// <summary>
	/// Single throws unless exactly one source holds a clip by that name.
	/// </summary>
	static AudioSource Sound(string name) => SoundsManager.Instance.sources.Single(x => x.clip.name == name);

	/// <summary>Holds a finger on a screen point while the check runs, then lifts it.</summary>
	void Held(float x, float y, Action check)
	{
		// The check runs while the pointer is still down, half a second into the press, and
		// release is followed by 0.1 seconds so the game can react.
		Engine.SetPointer(new Vector2(x, y), true);
		Wait(0.5f);
		check();
		Engine.SetPointer(new Vector2(x, y), false);
		Wait(0.1f);
	}

	[Fact]
	public void HudButtonsAnswerATouchWithoutFiringAndTheRoadFires()
	{
		// Beats every level up to 3-23 so that 3-24 can be opened; playing 3-24 then shows the two
		// popups closed below.
		BeatenUpTo("3-23");
		Play("3-24", new[] { Sub("Imp", 10) }); // a tree's collider, made later, lies over Pause
		Run("call SuperSpecialOfferPopup.Close");
		Run("call NewEnemyPopup.Close");
		Wait(1);
		var pause = GamePlayScene.Instance.pauseButton.GetComponent<UISprite>();
		AudioSource click = Sound("ButtonClick"), shot = Sound("BallistaShoot");
		// A press on the pause button tints it grey (0.6) but plays no click until the finger
		// lifts; after release the colour is white and the click plays.
		Held(1230, 670, () =>
		{
			Assert.Equal(new Color(0.6f, 0.6f, 0.6f), pause.color);
			Assert.False(click.isPlaying);
		});
		Assert.Equal(Color.white, pause.color);
		Assert.True(click.isPlaying);
		// Holding the HUD point at (50, 60) shows "Fire bolts" only while pressed, and the shot
		// sound stays silent, so a HUD touch fires nothing. A hold on the road at (640, 300) does
		// fire.
		Held(50, 60, () => Assert.Contains("Text: Fire bolts", Run("show")));
		Assert.DoesNotContain("Fire bolts", Run("show"));
		Assert.False(shot.isPlaying);
		Run("hold 640 300 0.2");
		Assert.True(shot.isPlaying);
	}

	[Fact]
	public void InGameMenuPausesRestartsAndSurrenders()
	{
		Play("1-2", new[] { Sub("Imp", 10, 2) });
		// The music source is taken before the menu opens, so the later check shows the music
		// toggle held even though it was used mid-swap.
		var music = Find<MusicManager>().audioSource;
		Run("back"); // while the level's music is still swapping in
		Run("call InGameMenuPopup.ToggleMusic");
		Run("call InGameMenuPopup.Continue");
		Wait(5);
		Assert.False(music.isPlaying);
		var imp = Enemies.Single();
		Run("back");
		// An unchanged path distance after 3 seconds with the menu open shows that gameplay time
		// is stopped, not just hidden.
		var at = imp.pathProgress.Distance;
		Wait(3);
		Assert.True(GamePlayScene.Instance.ingameMenuPopup.gameObject.activeSelf);
		Assert.Equal(at, imp.pathProgress.Distance);
		Run("call InGameMenuPopup.Continue");
		Wait(1);
		Assert.True(imp.pathProgress.Distance > at);

		// Waits for the first imp to escape (shields below 5); the second imp is then the only
		// enemy.
		WaitFor(() => LivesBar.Instance.ShieldsLeft() < 5);
		var second = Enemies.Single();
		LivesBar.Instance.LooseLife(4); // the defeat's 2 seconds begin
		Run("back");
		Run("call InGameMenuPopup.Restart");
		var shown = Run("show");
		Assert.Contains("Shields: 5", shown);
		// Uses Unity's rule that a destroyed object equals null: Restart must destroy the previous
		// attempt's enemies.
		Assert.True(second == null);
		Wait(4.5f);
		Assert.False(ResultShown); // the last attempt's defeat is gone with it
		var again = Enemies.Single();
		Assert.InRange(again.pathProgress.Distance, 0, 60); // the wave starts over

		Run("back");
		Run("call InGameMenuPopup.Surrender");
		Assert.Contains("scene: ChooseLevelScene", Run("show"));
		// Surrendering from the paused menu must restore the time scale to 1 for the next scene.
		Assert.Equal(1f, Time.timeScale);
		Assert.True(again == null);
		Assert.Equal(0, LevelStarsPersistance.Get("1-2").StarCount);
	}

	[Fact]
	public void OutOfBoltsOffersAVideoOnceThenSurrenderJudgesShieldsAgainstEnemies()
	{
		Play("1-2", new[] { Sub("Imp", 10) });
		Wait(5);
		// Starting from 5 bolts, four shot and lost leave one; the hold near the top edge spends
		// it without hitting the imp.
		for (var i = 0; i < 4; i++)
		{
			BallBar.Instance.ShootBall();
			BallBar.Instance.LostBall();
		}
		Run("hold 640 710 0.2"); // the last bolt flies off the top
		Wait(1.5f);
		var shown = Run("show");
		Assert.Contains("Button: Watch a video for 5 bolts", shown);
		Assert.True(GamePlayScene.Instance.IsPaused);
		Run("call OutOfRocksPopup.ShowVideo");
		Assert.Contains("Text: +5 bolts", Run("show"));
		Run("call GamePlayScene.Hide5BoltsPopup");
		Assert.Contains("Bolts: 5", Run("show"));

		// All five video bolts are spent the same way; the popup then offers only Surrender, since
		// the video is offered once per level.
		for (var i = 0; i < 5; i++)
		{
			BallBar.Instance.ShootBall();
			BallBar.Instance.LostBall();
		}
		Wait(1);
		shown = Run("show");
		Assert.Contains("Button: Out of bolts", shown);
		Assert.DoesNotContain("Watch a video", shown);
		Run("call OutOfRocksPopup.Surrender");
		Wait(1.5f);
		Assert.Contains("Shields: 4", Run("show")); // the imp left takes one of five
		Wait(4);
		Assert.Contains("Title: Victory!", Run("show"));
		// no kills: the score is the 4 of 5 shields left, weighed 60%
		Assert.Equal("Progression Complete 1-2 48", GameAnalyticsSDK.GameAnalytics.Events.Last());
	}

	[Fact]
	public void ChargedFireSkillMakesABoltBurnAnEnemyToDeath()
	{
		// With two fire charges, the first activation spends one and the second, during cooldown,
		// is refused, so one stays owned.
		InventoryManager.GrantItems(InventoryItemType.Skill_Fire, 2);
		Play("1-2", new[] { Sub("Imp", 35) });
		Wait(5);
		Run("call ElementalSkillsController.ActivateFire");
		Run("call ElementalSkillsController.ActivateFire"); // cooling down: not spent
		Assert.Contains("FireCharges: 1", Run("show"));
		Assert.Equal(1, Owned(InventoryItemType.Skill_Fire));
		var imp = Enemies.Single();
		Shoot(imp);
		Wait(1);
		Assert.True(imp.IsAlive); // the bolt's 10 damage leaves it 25
		// The imp's remaining 25 HP burn away within three more seconds, before it can reach the
		// shields.
		Wait(3);
		Assert.False(imp.IsAlive);
		Assert.Contains("Shields: 5", Run("show"));
	}

	[Fact]
	public void ChargedShockSkillJumpsToTheNearestEnemyWithinItsRange()
	{
		InventoryManager.GrantItems(InventoryItemType.Skill_Shock, 1);
		// The 100-HP imp survives the bolt. The 15-HP imp, 8 seconds behind, can only die from the
		// shock's jump.
		Play("1-2", new[] { Sub("Imp", 100), Sub("Imp", 15, delay: 8) });
		WaitFor(() => Enemies.Length == 2);
		Run("call ElementalSkillsController.ActivateShock");
		var (first, second) = (Enemies[0], Enemies[1]);
		// Keeps the two imps between 450 and 750 units apart, so the jump's target is the second
		// imp and the check depends on that spacing.
		Assert.InRange((first.transform.localPosition - second.transform.localPosition).magnitude, 450, 750);
		Shoot(first);
		Wait(0.5f);
		Assert.True(first.IsAlive);
		Assert.False(second.IsAlive); // the jump's 16 damage is more than its 15
	}

	[Fact]
	public void NapperAndWarperWaitForTheirMasksToBeDrawnBeforeCorruptingTheLand()
	{
		BeatenUpTo("2-15");
		var mask = ImmortalManager.Instance.Boss2LevelMask;
		var background = ImmortalManager.Instance.Boss4Background;
		var (maskCall, backgroundCall) = (mask.drawCall, background.drawCall);
		// With drawCall null on the land mask and background, Napper's and Warper's skills meet
		// undrawn masks. The test has no asserts, so it fails only if a step throws.
		mask.drawCall = background.drawCall = null; // NGUI has not drawn them yet
		Play("2-16", new[] { Sub("Napper", 300), Sub("Warper", 300) });
		Run("call NewEnemyPopup.Close");
		WaitFor(() => Enemies.Length == 2);
		Wait(1);
		mask.drawCall = maskCall;
		background.drawCall = backgroundCall;
		Wait(1); // no script error before or after
	}

	[Fact]
	public void EggHatchesMatroszkaSplitsAndTheBossLevelEndsWhenItsBossGetsThrough()
	{
		LevelStarsPersistance.Get("1-7").Update(true, false, false);
		// Wave one has a 10-HP doll and an Egger whose skill starts after 1 second and repeats
		// only every 100, so it lays once. Wave two is a 300-HP Hypnocrab boss.
		Play("1-8", new[] { Sub("Matroszka", 10), Sub("Egger", 100, delay: 2, skillDelay: 1, skillInterval: 100) },
			new[] { Sub("Hypnocrab", 300, skillDelay: 1, skillInterval: 3) });
		Assert.Contains("Hypnocrab: Hypnocrab", Run("show"));
		Run("call NewEnemyPopup.Close");
		Assert.Contains("WaveText: Boss Level", Run("show"));
		// Twenty extra shields (25 in all) let the four small escapes pass without ending the
		// level, leaving 21 when the boss arrives.
		LivesBar.Instance.AddLife(20);
		Wait(14.5f);

		Shoot(Enemies.Single());
		Wait(1);
		var dolls = Of("Matroszka");
		Assert.Equal(2, dolls.Length);
		// Shooting the 10-HP doll splits it into two dolls of 75 HP each, drawn at 0.9 scale.
		Assert.All(dolls, x => Assert.Equal(75, x.subwaveData.MonsterHP));
		Assert.All(dolls, x => Assert.Equal(0.9f, x.visuals.transform.localScale.x, 3));

		WaitFor(() => Of("Egg").Any());
		var egg = Of("Egg").Single();
		var laidAt = egg.pathProgress.Distance;
		Wait(2);
		// A laid egg stays at the point where it was laid until it hatches.
		Assert.Equal(laidAt, egg.pathProgress.Distance);
		// The egg is destroyed on hatching (so it compares equal to null) and adds a second Egger.
		WaitFor(() => egg == null);
		Assert.Equal(2, Of("Egger").Length);

		WaitFor(() => Enemies.Any(x => x.IsBoss));
		var shown = Run("show");
		Assert.Contains("Wave: 2/2", shown);
		Assert.Contains("Shields: 21", shown); // both dolls and both eggers got through
		WaitFor(() => ResultShown);
		Assert.Contains("Title: Defeat", Run("show"));
	}

	[Fact]
	public void MinefieldMinesHurtEnemiesWalkingOverThem()
	{
		InventoryManager.GrantOwned(UpgradeItemType.Guardian_Minefield);
		Play("1-2", new[] { Sub("Imp", 10) });
		Wait(1);
		// The minefield upgrade lays 24 mines when the level starts.
		Assert.Equal(24, UnityEngine.Object.FindObjectsOfType<Mine>().Length);
		WaitFor(() => Enemies.Any());
		var imp = Enemies.Single();
		WaitFor(() => !imp.IsAlive);
		Assert.Equal(20, UnityEngine.Object.FindObjectsOfType<Mine>().Length); // 30% each: the fourth kills
		var shown = Run("show");
		// The imp died to mines alone, so no shield was lost and no bolt was spent.
		Assert.Contains("Shields: 5", shown);
		Assert.Contains("Bolts: 5", shown);
		Assert.Contains("Pending: 1", shown);
	}
}
