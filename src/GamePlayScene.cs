/*
 * Runs one level of play. Opening the scene picks a level, resets the per-level managers and
 * props, and optionally plays the tutorial. It then lays mines, may show a new-enemy popup and
 * reports the run start to analytics. Every popup goes through SwapPopup, which pauses time and
 * hides the ballista and HUD, then restores them on close. A run ends through ShowResultPopup,
 * which scores stars against the level thresholds, records them and may advance the world-unlock
 * reward.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GameAnalyticsSDK;
using UnityEngine;

public class GamePlayScene : SceneBase
{
    public GameEndedResultPopup resultPopup;
    public OutOfRocksPopup outOfRocksPopup;
    public GameObject added5BoltsPopup;
    public InGameMenuPopup ingameMenuPopup;
    public TutorialPopup tutorialPopup;
    public NewEnemyPopup newEnemyPopup;

    /// <summary>
    /// True while ToggleProgress holds Time.timeScale at 0; only ToggleProgress sets it.
    /// </summary>
    public bool IsPaused { get; private set; }
    /// <summary>
    /// Cleared at each Init. While it is true, ShowResultPopup drops a later victory.
    /// </summary>
    public bool AlreadyLost { get; set; }

    public GameObject levelsDecals;
    public GameObject[] levelDecalsSource;

    public UITexture levelBackground;
    public GameObject levelBackgroundBoss2;
    public GameObject levelBackgroundBoss4;

    public GameObject minePrefab;
    public Transform mineContainer;

    public ElementalSkillsController elementalSkillController;


    /// <summary>
    /// Assigned in Awake, so other scripts reach whichever GamePlayScene woke last.
    /// </summary>
    public static GamePlayScene Instance;
    /// <summary>
    /// Kept from Opened so that restarts, star scoring and analytics all refer to the same level.
    /// </summary>
    private PlayLevelInfo _level;
    /// <summary>
    /// Reset at each Init, so only the first out-of-rocks popup of a run is told it is the first.
    /// </summary>
    private bool _outOfRocksAlreadyShown;
    private bool _outOfShieldsAlreadyShown;

    public GameObject pauseButton;
    public GameObject skipTutorialButton;
    public GameObject ballista;
    public GameObject hud;

    public WorldReskin[] reskinItems;
    public WorldEnabler[] enablerItems;

    /// <summary>
    /// Held so that SkipTutorialButton can stop the running tutorial.
    /// </summary>
    public Coroutine tutorialCoroutine;

    private void Awake()
    {
        Instance = this;
    }

    public override void Closed()
    {
        ImmortalManager.Instance.Boss3SacrificeAnimation.gameObject.SetActive(false);
        ImmortalManager.Instance.Boss3SacrificeLake.gameObject.SetActive(false);
        ImmortalManager.Instance.Boss3TitanCap.gameObject.SetActive(false);
    }

    public override void Opened(object[] freeParams)
    {
        this.ballista.SetActive(true);
        this.hud.SetActive(true);
        this.elementalSkillController.Init();
        // The first free parameter must be a PlayLevelInfo. With no parameters the level with id
        // "4-30" is used, and First throws if that level is absent.
        this._level = freeParams.Length > 0
            ? (PlayLevelInfo) freeParams[0]
            : LevelsManager.LevelInfos.OfType<PlayLevelInfo>().First(x => x.LevelData.LevelId == "4-30");

        // Scoring is set up synchronously, before the Init coroutine runs its first step.
        GameplayScoreManager.Init(this._level.LevelData.LevelId);
        StartCoroutine(this.Init(this._level.LevelData.LevelId));
    }

    public IEnumerator Init(string level)
    {
        // PreInitialize must run first, because IsTutorialLevel is read right after it.
        WaveManager.Instance.PreInitialize(level);

        if (WaveManager.Instance.IsTutorialLevel)
        {
            // The tutorial level starts paused instead of starting in-game music.
            this.ToggleProgress(true);
        }
        else
        {
            MusicManager.Instance.PlayIngame(false, false, 0f);
        }

        this.InitialiseLevel(level);
        BallBar.Instance.Init();
        LivesBar.Instance.Init();
        WaveManager.Instance.Initialise();
        Catapult.Instance.Init();
        // Cleared on every start and restart so the new run can report a win.
        this.AlreadyLost = false;
        this.pauseButton.SetActive(!WaveManager.Instance.IsTutorialLevel);
        this.skipTutorialButton.SetActive(WaveManager.Instance.IsTutorialLevel);

        if (WaveManager.Instance.IsTutorialLevel)
        {
            this.tutorialCoroutine = this.StartCoroutine(this.tutorialPopup.RunTutorial());
            // Waiting here delays mines, the new-enemy popup, reskins and the start analytics
            // event until the tutorial coroutine has ended.
            yield return this.tutorialCoroutine;
        }

        // Mines are laid only outside the tutorial, and only when the minefield upgrade is owned.
        if (!WaveManager.Instance.IsTutorialLevel && InventoryManager.HasOwned(UpgradeItemType.Guardian_Minefield))
        {
            var pathPoints = DataManager.Instance.LevelLayoutData[level].RegularPath;
            var path = new RailPath(pathPoints);
            // Old mines are removed first so that a restart does not stack them.
            this.mineContainer.KillAllChildren();
            // Places 24 mines at path progress 0.05, 0.09, … 0.97. The next step, 1.01, fails the
            // t < 1 test.
            for (var t = 0.05f; t < 1f; t += 0.04f)
            {
                var minePosition = path.GetPositionByProgress(t);

                var mine = Object.Instantiate(this.minePrefab);
                mine.transform.RepositionToParent(this.mineContainer, minePosition);
            }
        }

        var newEnemy = DataManager.Instance.LevelInfoData[level].NewEnemy;
        // Showing this popup pauses the game until HideNewEnemyPopup is called.
        if (!newEnemy.IsNullOrEmpty())
        {
            this.ShowNewEnemyPopup(newEnemy);
        }

        foreach (var skinItem in this.reskinItems)
        {
            skinItem.DoReskin();
        }

        foreach (var enablerItem in this.enablerItems)
        {
            enablerItem.DoEnabling();
        }

        this._outOfRocksAlreadyShown = false;
        this._outOfShieldsAlreadyShown = false;
        GameAnalytics.NewProgressionEvent(GAProgressionStatus.Start, this._level.LevelData.LevelId);
    }

    /// <summary>
    /// Shows the plain background for ordinary levels and a dedicated backdrop for "2-16" or
    /// "4-30", then rebuilds the decals from the layout data.
    /// </summary>
    public void InitialiseLevel(string levelId)
    {
        var hasBackground = levelId != "2-16" && levelId != "4-30";
        var hasBoss2Background = levelId == "2-16";
        var hasBoss4Background = levelId == "4-30";

        this.levelBackground.gameObject.SetActive(hasBackground);
        this.levelBackgroundBoss2.gameObject.SetActive(hasBoss2Background);
        this.levelBackgroundBoss4.gameObject.SetActive(hasBoss4Background);

        if (hasBackground)
        {
            // The previous texture is unloaded before the new one is loaded from Resources/Levels,
            // so textures from earlier levels don't pile up.
            Resources.UnloadAsset(this.levelBackground.mainTexture);
            var backName = DataManager.Instance.LevelLayoutData[levelId].BackgroundName;
            this.levelBackground.mainTexture = Resources.Load<Texture>("Levels/" + backName);
        }


        // Decals from the previous level are destroyed before the new clones are made.
        this.levelsDecals.transform.KillAllChildren();

        var adjustment = AspectRatioManager.AdjustmentVector;
        var decals = DataManager.Instance.LevelLayoutData[levelId].DecalInfos;

        foreach (var decal in decals)
        {
            // Each decal's Name must match a source object's name, or First throws.
            var original = this.levelDecalsSource.First(x => x.name == decal.Name);
            var clone = Object.Instantiate(original);
            // Layout positions are multiplied by the aspect-ratio adjustment vector before
            // placement.
            clone.transform.RepositionToParent(this.levelsDecals.transform, decal.Location * adjustment);
        }
    }

    /// <summary>
    /// Clears the current wave state, then reruns Init for the level stored in _level.
    /// </summary>
    public void RestartLevel()
    {
        WaveManager.Instance.CleanupAfterGame();
        this.StartCoroutine(this.Init(this._level.LevelData.LevelId));

        GameAnalytics.NewDesignEvent("GameRestarted:" + this._level.LevelData.LevelId);
    }

    public void PlayResultMusic(bool victory)
    {
        MusicManager.Instance.Stop();
        if (victory)
        {
            SoundsManager.Instance.PlayOneShot("LevelWon");
        }
        else
        {
            SoundsManager.Instance.PlayOneShot("LevelLost");
        }

        // Menu music resumes 7 seconds after the win or loss sound starts.
        const float delay = 7f;
        MusicManager.Instance.PlayMenu(true, false, delay);
    }

    public void ShowResultPopup(bool victory, float score)
    {
        // A victory reported after the player has already lost is ignored.
        if (victory && this.AlreadyLost)
        {
            return;
        }

        this.PlayResultMusic(victory);
        this.SwapPopup(true);
        WaveManager.Instance.CleanupAfterGame();
        // Both thresholds are inclusive: a score exactly equal to HalfScoreThreshold earns the
        // half star.
        var half = score >= this._level.LevelData.HalfScoreThreshold;
        var full = score >= this._level.LevelData.FullScoreThreshold;

        // Star totals are read before and after this level's update to detect crossing a world
        // threshold.
        var prevStars = LevelStarsPersistance.TotalEarnedStars();
        LevelStarsPersistance.Get(this._level.LevelData.LevelId).Update(victory, half, full);
        var newStars = LevelStarsPersistance.TotalEarnedStars();

        // Example: going from 30 to 33 stars crosses 32. Even a jump across two thresholds
        // increments reward progress by only 1.
        var crossedWorld2 = prevStars < 12 && newStars >= 12;
        var crossedWorld3 = prevStars < 32 && newStars >= 32;
        var crossedWorld4 = prevStars < 56 && newStars >= 56;
        if (crossedWorld2 || crossedWorld3 || crossedWorld4)
        {
            GameplayRewardsManager.IncrementProgress(GameplayRewardType.UnlockWorld, 1);
        }

        this.resultPopup.Show(this._level, victory, half, full, score);
        this.ballista.SetActive(false);
        this.hud.SetActive(false);

        if (victory)
        {
            // The score is sent scaled by 100 and truncated to an int, so 0.87 becomes 87.
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Complete, this._level.LevelData.LevelId,
                (int) (score * 100));
        }
        else
        {
            GameAnalytics.NewProgressionEvent(GAProgressionStatus.Fail, this._level.LevelData.LevelId);
        }
    }

    /// <summary>
    /// Stops the tutorial and ends the level as a win with score 1.
    /// </summary>
    public void SkipTutorialButton()
    {
        this.StopCoroutine(this.tutorialCoroutine);
        this.tutorialPopup.StopTutorial();
        this.ShowResultPopup(true, 1f);
    }

    public void HideResultPopup()
    {
        this.SwapPopup(false);
        this.resultPopup.Hide();
    }

    public void ShowOutOfRocksPopup()
    {
        this.SwapPopup(true);
        // Passes true only on the first show since the last Init.
        this.outOfRocksPopup.Show(!this._outOfRocksAlreadyShown);
        this._outOfRocksAlreadyShown = true;
    }

    public void HideOutOfRocksPopup()
    {
        this.SwapPopup(false);
        this.outOfRocksPopup.Hide();
    }

    public void Show5BoltsPopup()
    {
        this.SwapPopup(true);
        this.added5BoltsPopup.SetActive(true);
    }

    public void Hide5BoltsPopup()
    {
        this.SwapPopup(false);
        this.added5BoltsPopup.SetActive(false);
    }

    public void ShowIngameMenuPopup()
    {
        // Does nothing while the game is already paused by a popup or the tutorial.
        if (this.IsPaused)
        {
            return;
        }
        this.SwapPopup(true);
        this.ingameMenuPopup.Show();
    }

    public void HideIngameMenuPopup()
    {
        this.SwapPopup(false);
        this.ingameMenuPopup.Hide();
    }

    public void ShowNewEnemyPopup(string enemy)
    {
        this.SwapPopup(true);
        this.newEnemyPopup.Show(enemy);
    }

    public void HideNewEnemyPopup()
    {
        this.SwapPopup(false);
        this.newEnemyPopup.Hide();
    }

    /// <summary>
    /// Each Show method passes true and each Hide method passes false. Pause state therefore
    /// follows the last popup opened or closed, with no count of nested popups.
    /// </summary>
    private void SwapPopup(bool show)
    {
        this.ToggleProgress(show);
        this.ballista.SetActive(!show);
        this.hud.SetActive(!show);
        if (!show)
        {
            LivesBar.Instance.MakeSureNotDefeated();
        }
    }

    public void ToggleProgress(bool shouldPause)
    {
        this.IsPaused = shouldPause;
        // A timeScale of 0 freezes scaled time, while realtime waits keep running.
        Time.timeScale = shouldPause ? 0 : 1;
    }

    public override void Back()
    {
        // The back key opens the in-game menu only while play is running; while paused it does
        // nothing.
        if (!this.IsPaused)
        {
            this.ShowIngameMenuPopup();
        }
    }
}
