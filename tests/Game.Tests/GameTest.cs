using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test gets its own save folder and a fresh scene built by the example's builder; a script
/// error logged by the engine, or a command that fails, during the test fails it.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string SaveDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
	protected readonly StringWriter Log = new StringWriter();
	protected Commands Player;

	protected GameTest()
	{
		Environment.SetEnvironmentVariable("GAME_SAVE_DIR", SaveDir);
		Start();
	}

	/// <summary>What the game keeps in statics for the life of its process.</summary>
	static readonly (Type, string)[] ProcessState =
	{
		(typeof(AffordabilityManager), "_parentSkillInfo"), (typeof(Purchaser), "_storeController"),
		(typeof(Purchaser), "_storeExtensionProvider"), (typeof(FreeRollsManager), "_lastShopRollTime"),
		(typeof(LevelsManager), "_levelInfos"), (typeof(SpecialOfferManager), "_endTime"),
		(typeof(InventoryManager), "OnItemCountChanged"),
	};

	/// <summary>Starts the game again on the same save, as a player reopening it would: a new process.</summary>
	protected void Start()
	{
		foreach (var (type, field) in ProcessState)
			type.GetField(field, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic).SetValue(null, null);
		StatsCalculator.ClearCache();
		Engine.Reset();
		Engine.Log = Log;
		UnityEngine.Random.InitState(7);
		SceneBuilder.Build();
		Engine.Tick(1 / 60f);
		Player = new Commands();
	}

	/// <summary>Runs one of the example's commands and returns what it printed.</summary>
	protected string Run(string line)
	{
		var output = Player.Run(line);
		Log.Write(output);
		return output;
	}

	protected void Wait(float seconds) => Run(FormattableString.Invariant($"wait {seconds}"));

	protected static T Find<T>() where T : UnityEngine.Object => UnityEngine.Object.FindObjectOfType<T>();

	protected static bool ResultShown => GamePlayScene.Instance.resultPopup.gameObject.activeSelf;

	protected static ParametrisedPopup OpenPopup => GameWidePopupController.Instance.popups.FirstOrDefault(x => x.gameObject.activeInHierarchy);

	protected static SkillInfo Skill(int id) => SkillsManager.Instance.skillsCache.First(x => x.id == id);

	/// <summary>Beats levels up to the given one (stars and chests claimed), past the tutorial.</summary>
	protected static void BeatenUpTo(string id)
	{
		TutorialPersistance.Update(TutorialProgress.t3_BlockingTutorialsDone);
		foreach (var level in LevelsManager.LevelInfos.TakeWhile(x => !(x is PlayLevelInfo p && p.LevelData.LevelId == id)).Append(
			LevelsManager.LevelInfos.OfType<PlayLevelInfo>().First(x => x.LevelData.LevelId == id)))
		{
			if (level is PlayLevelInfo play)
				LevelStarsPersistance.Get(play.LevelData.LevelId).Update(true, true, true);
			else
				ChestInfoPersistance.Get(((ChestLevelInfo)level).UnlockType).Update(true);
		}
	}

	protected static int Owned(InventoryItemType type) => InventoryManager.GetOwnedCount(type);

	protected static void Set(InventoryItemType type, int amount)
	{
		InventoryManager.RemoveItems(type, Owned(type));
		InventoryManager.GrantItems(type, amount);
	}

	public void Dispose()
	{
		Engine.Log = Console.Out;
		if (Directory.Exists(SaveDir))
			Directory.Delete(SaveDir, true);
		Assert.DoesNotContain("Exception", Log.ToString());
		Assert.DoesNotContain("error: ", Log.ToString());
	}
}
