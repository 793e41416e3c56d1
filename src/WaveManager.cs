/*
 * Drives a level's waves. PreInitialize picks the world from the level id, Initialise resets state
 * and starts the first wave, and each wave's coroutine shows an announcement and then spawns the
 * subwaves in order, with their delays and intervals. NotifyKill counts deaths and starts the next
 * wave once every monster of the current wave is dead, including those added by
 * RegisterSideAddedEnemy. After the last wave, the final score blends the shields left with the
 * kill score. The layout classes lazily parse raw comma-separated path and decal strings.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[Serializable]
public class WorldLayoutDataWrapper
{
	public WorldLayoutData[] Levels;
}

[Serializable]
public class WorldLayoutData
{
	public string LevelId;
	public string Display;
	public int World;
	public string LevelType;
	public string NewEnemy;
	public float HalfScoreThreshold;
	public float FullScoreThreshold;
}

[Serializable]
public class LevelsLayoutDataWrapper
{
    public LevelsLayoutData[] Levels;
}

public class DecalInfo
{
    public Vector2 Location { get; set; }
    public string Name { get; set; }
}

[Serializable]
public class LevelsLayoutData
{
    public string LevelId;
    public string BackgroundName;
    public Vector2 PortalPosition;
    public string RegularPathRaw;
    public string AlternativePathRaw;
    public string DecalsRaw;

    /// <summary>
    /// Each is parsed on first access and then cached; an empty array is cached too, since only
    /// null triggers a parse.
    /// </summary>
    private Vector2[] _regularPath;
    private Vector2[] _alternativePath;
    private DecalInfo[] _decalInfos;

    public Vector2[] RegularPath
    {
        get
        {
            return _regularPath ?? (_regularPath = UnpackPoints(RegularPathRaw, false));
        }
    }

    public Vector2[] AlternativePath
    {
        get
        {
            return _alternativePath ?? (_alternativePath = UnpackPoints(AlternativePathRaw, true));
        }
    }

    public DecalInfo[] DecalInfos
    {
        get
        {
            return _decalInfos ?? (_decalInfos = UnpackDecals(DecalsRaw));
        }
    }

    private Vector2[] UnpackPoints(string pointsString, bool isAlternative)
    {
        if (pointsString == null)
        {
            return new Vector2[0];
        }
        // The raw text is a flat list in the form x,y,x,y; an odd trailing value is dropped by the
        // integer division.
        var floats = pointsString.Split(',').Select(float.Parse).ToArray();
        var points = new Vector2[floats.Length/2];
        for (int i = 0; i < floats.Length/2; i++)
        {
            points[i] = new Vector2(floats[i*2], floats[i*2 + 1]);
        }

		var offset = LevelId == "3-24" && isAlternative ? new Vector2(11, -358) : Vector2.zero;

		// Points are shifted so the first lies at the origin, then level 3-24's alternative path
		// gets a fixed extra offset. For example, (100,50),(130,50) becomes (0,0),(30,0).
		return points.Select(x => x - points.First()+ offset).ToArray();
    }

    private DecalInfo[] UnpackDecals(string decalsString)
    {
        // Entries are separated by '|', and each one has the form name,x,y.
        var rawDecals = decalsString.Split('|');
        var decals = new DecalInfo[rawDecals.Length];
        for (int i = 0; i < decals.Length; i++)
        {
            var split = rawDecals[i].Split(',');
            decals[i] = new DecalInfo
            {
                Name = split[0],
                Location = new Vector2(float.Parse(split[1]), float.Parse(split[2]))
            };
        }
        return decals;
    }
}

public class WaveManager : MonoBehaviour
{
    public Portal MonsterSpawner;

    public static WaveManager Instance;

    public TweenAlpha waveText;
    private int _currentWaveTotal;
    private int _currentWaveKilled;
    private float _crystalsPending;
    public UILabel waveNumberLabel;
    public UILabel pendingRewardLabel;

    public string CurrentLevelId { get; set; }
    /// <summary>
    /// Set from the level id's first character; SplitSkill treats 4 and above as late game and
    /// doubles split HP.
    /// </summary>
    public int CurrentWorldIndex { get; set; }
    public int CurrentWaveNumber { get; set; }

    public float CrystalsPending
    {
        get { return this._crystalsPending; }
        set
        {
            // The setter also refreshes the on-screen label, rounded to whole crystals; 12.6 shows
            // as 13.
            this._crystalsPending = value;
            pendingRewardLabel.text = Mathf.RoundToInt(_crystalsPending).ToString();
        }
    }

    public int EnemiesKilled { get; set; }
    private List<Enemy> Enemies { get; set; }
    /// <summary>
    /// Rebuilt on every access without dead enemies, so each call returns a separate list.
    /// </summary>
    public List<Enemy> LeftEnemies { get { return Enemies.Where(x => x.IsAlive).ToList(); } }

    Coroutine currentMonsterMaker;

    /// <summary>
    /// Called once per enemy death. The total counts every monster the wave spawns plus side-added
    /// ones, so the next wave starts only after all of them have died.
    /// </summary>
    public void NotifyKill()
    {
        _currentWaveKilled++;
        EnemiesKilled++;
        if (_currentWaveKilled == _currentWaveTotal)
        {
            _currentWaveKilled = 0;
            InitialiseNewWave();
        }
    }

    // Use this for initialization
    public void Awake ()
    {
        // The single shared instance other classes reach; the last WaveManager to wake replaces
        // any earlier one.
        Instance = this;
    }

    public void PreInitialize(string level)
    {
        CurrentLevelId = level;
        // Only the first character is read, so 3-24 maps to world 3 and any other leading
        // character falls back to world 1. The id must not be empty.
        switch (level[0])
        {
            case '1':
                this.CurrentWorldIndex = 1;
                break;
            case '2':
                this.CurrentWorldIndex = 2;
                break;
            case '3':
                this.CurrentWorldIndex = 3;
                break;
            case '4':
                this.CurrentWorldIndex = 4;
                break;
            default:
                CurrentWorldIndex = 1;
                break;
        }
    }

    public void Initialise()
    {
        CrystalsPending = 0f;
        // Starts at -1 so that InitialiseNewWave's increment begins at wave 0.
        CurrentWaveNumber = -1;
        MonsterSpawner.transform.KillAllChildren<Enemy>();

        MonsterSpawner.transform.localPosition = DataManager.Instance.LevelLayoutData[CurrentLevelId].PortalPosition * AspectRatioManager.AdjustmentVector;

        waveText.GetComponent<UILabel>().text = string.Empty;
        InitialiseNewWave();
    }

    public bool IsTutorialLevel
    {
        // The tutorial skips wave announcements and always reports a perfect score.
        get { return CurrentLevelId == "1-1"; }
    }

    public void AllWavesWon()
    {
        var shieldsRatio = LivesBar.Instance.PercentShieldsLeft(0);
        var scoreRatio = GameplayScoreManager.GetScoreRatio();
        // Shields weigh 60% and the kill score 40%; 0.5 shields and a 0.8 score give 0.62.
        var finalScore = shieldsRatio*0.6f + scoreRatio*0.4f;
        StartCoroutine(DelayedEnd(finalScore));
    }

    private IEnumerator DelayedEnd(float score)
    {
        yield return new WaitForSeconds(1);
        if (IsTutorialLevel)
	        GamePlayScene.Instance.ShowResultPopup(true, 1);
        else
            GamePlayScene.Instance.ShowResultPopup(true, score);
    }

    public void InitialiseNewWave()
    {
        CurrentWaveNumber++;
        // The number runs one past the last wave to detect the end; with 5 waves, wave number 5
        // calls AllWavesWon.
        if (DataManager.Instance.LevelWaveData[CurrentLevelId].Length <= CurrentWaveNumber)
        {
            AllWavesWon();
            return;
        }

        // End-of-wave bonuses start with the second wave, so they follow a finished wave. The
        // chance stats are rounded to whole rocks and shields.
        if (CurrentWaveNumber > 0)
        {
            int rockOnWaveEnd = Mathf.RoundToInt(StatsCalculator.StatRockOnWaveEndChance);
            BallBar.Instance.GiveBalls(rockOnWaveEnd);

            int shieldsOnWaveEnd = Mathf.RoundToInt(StatsCalculator.StatShieldOnWaveEndChance);
            LivesBar.Instance.AddLife(shieldsOnWaveEnd);
        }

        waveNumberLabel.text = (CurrentWaveNumber + 1) + "/" + DataManager.Instance.LevelWaveData[CurrentLevelId].Length;
        _currentWaveKilled = 0;

        // The kills needed to end this wave are the sum of its subwave counts;
        // RegisterSideAddedEnemy raises this later.
        _currentWaveTotal = DataManager.Instance.LevelWaveData[CurrentLevelId][CurrentWaveNumber].SubWaves.Sum(x => x.MonsterCount);
        // The handle is kept so CleanupAfterGame can stop the spawning.
        currentMonsterMaker = StartCoroutine(SpawnWave(CurrentWaveNumber));
    }

    public void CleanupAfterGame()
    {
        StopCoroutine(currentMonsterMaker);
        LeftEnemies.Where(x => x != null).Each(x => Destroy(x.gameObject));
    }

    /// <summary>
    /// Shows texts[0], texts[1] and texts[2] about five seconds apart, replaying the wave-text
    /// tween each time and playing a sound after the first two; each caller here passes three
    /// texts.
    /// </summary>
    private IEnumerator AnnounceBoss(UILabel target, params string[] texts)
    {
        target.text = texts[0];
        waveText.ResetToBeginning();
        waveText.PlayForward();
        yield return new WaitForSeconds(0.5f);
        SoundsManager.Instance.PlayOneShot("NewWave");
        yield return new WaitForSeconds(4.5f);
        target.text = texts[1];
        waveText.ResetToBeginning();
        waveText.PlayForward();
        yield return new WaitForSeconds(0.5f);
        SoundsManager.Instance.PlayOneShot("NewWave");
        yield return new WaitForSeconds(4.5f);
        target.text = texts[2];
        waveText.ResetToBeginning();
        waveText.PlayForward();
    }

    private IEnumerator SpawnWave(int waveNumber)
    {
        // Each wave starts a fresh enemy list, so LeftEnemies and the early-delay check below see
        // only this wave's enemies.
        Enemies = new List<Enemy>();

        // The unspawned count and boss flag are totalled over all subwaves here and reduced while
        // spawning, so CountEnemiesShieldLeft can include monsters still to come.
        _thisWaveUnspawned = 0;
        _thisWaveUnspawnedHasBoss = false;
        foreach (var segment in DataManager.Instance.LevelWaveData[CurrentLevelId][CurrentWaveNumber].SubWaves)
        {
            _thisWaveUnspawned += segment.MonsterCount;
            // Overlord marks a boss here too; spawning it clears the flag as for the other bosses.
            if (segment.MonsterType.IsOneOf("Hypnocrab", "Warper", "Titan", "Napper"))
            {
                _thisWaveUnspawnedHasBoss = true;
            }
            if (segment.MonsterType.IsOneOf("Overlord"))
            {
                _thisWaveUnspawnedHasBoss = true;
            }
        }

        if (!IsTutorialLevel)
        {
            var waveTextLabel = waveText.GetComponent<UILabel>();
            if (CurrentLevelId == "1-8" && CurrentWaveNumber == 0)
            {
                // Yielding the enumerator runs the announcement as a nested coroutine and waits
                // for it to finish before the shared delay below.
                yield return AnnounceBoss(waveTextLabel,"Boss Level", "Hypnocrab arriving", "All glory to the Hypnocrab");
            }
            else if (CurrentLevelId == "2-16" && CurrentWaveNumber == 0)
			{
				yield return AnnounceBoss(waveTextLabel,"Boss Level", "Infestor arriving", "Land corruption inevitable");
			}
            else if (CurrentLevelId == "3-24" && CurrentWaveNumber == 0)
            {
                waveTextLabel.text = "Boss Level";
                waveText.ResetToBeginning();
                waveText.PlayForward();
            }
            else
            {
                waveTextLabel.text = "Wave " + (waveNumber + 1).ToRoman();
                waveText.ResetToBeginning();
                waveText.PlayForward();
            }

            // Shared pause before spawning: 0.5 s, the sound, then 3.5 s more; the tutorial waits
            // only 0.1 s.
            yield return new WaitForSeconds(0.5f);
            SoundsManager.Instance.PlayOneShot("NewWave");
            yield return new WaitForSeconds(3.5f);
        }
        else
        {
            yield return new WaitForSeconds(0.1f);
        }

        var levelLayout = DataManager.Instance.LevelLayoutData[CurrentLevelId];
        var railPathRegular = new RailPath(levelLayout.RegularPath);
        // The alternative rail is null when the layout defines no alternative points.
        var railPathAlternative = levelLayout.AlternativePath.Any() ? new RailPath(DataManager.Instance.LevelLayoutData[CurrentLevelId].AlternativePath) : null;

        foreach (var segment in DataManager.Instance.LevelWaveData[CurrentLevelId][CurrentWaveNumber].SubWaves)
        {
            var timeToWait = TimeSpan.FromSeconds(segment.Delay);
            var timeWaited = TimeSpan.Zero;

            // Delay is counted in frame time, but the wait ends as soon as no living enemies
            // remain. The list is empty at the first subwave, so its delay is skipped.
            while (timeWaited < timeToWait)
            {
                if (LeftEnemies.Count == 0)
                {
                    break;
                }
                timeWaited = timeWaited.Add(TimeSpan.FromSeconds(Time.deltaTime));
                yield return null;
            }

            for (int i = 0; i < segment.MonsterCount; i++)
            {
                MonsterSpawner.SpawnMonsterEffect();

                var newEnemy = EnemyFactory.Instance.MakeEnemy(segment.MonsterType);
                newEnemy.transform.RepositionToParent(MonsterSpawner.transform);

                var path = segment.UseAlternativePath ? railPathAlternative : railPathRegular;
                newEnemy.Initialize(segment, path);
                Enemies.Add(newEnemy);

                _thisWaveUnspawned--;

                // Spawning any of these boss types clears the flag; after that,
                // CountEnemiesShieldLeft finds bosses among the living enemies instead.
                if (segment.MonsterType.IsOneOf("Hypnocrab", "Warper", "Titan", "Napper", "Overlord"))
                {
                    _thisWaveUnspawnedHasBoss = false;
                }

                // There is no wait after a subwave's last monster, so the next subwave's delay
                // starts at once.
                if(i != segment.MonsterCount - 1)
                    yield return new WaitForSeconds(segment.Intervals);
            }
        }
    }

    /// <summary>
    /// Used for enemies created mid-wave, such as split children; raising the total keeps
    /// NotifyKill from ending the wave before they die.
    /// </summary>
    public void RegisterSideAddedEnemy(Enemy newEnemy)
    {
        Enemies.Add(newEnemy);
        _currentWaveTotal++;
    }

    private bool _thisWaveUnspawnedHasBoss = false;
    private int _thisWaveUnspawned = 0;

    /// <summary>
    /// Counts living and unspawned enemies in this wave plus every monster in later waves. It adds
    /// 100 once if a boss is alive or pending now, and 100 for each later subwave of Hypnocrab,
    /// Warper, Titan or Napper. For example, 3 living, 2 unspawned, no boss, and a later wave of 10
    /// with one Titan subwave give 3 + 2 + 10 + 100 = 115.
    /// </summary>
    public int CountEnemiesShieldLeft()
    {
        var count = LeftEnemies.Count + _thisWaveUnspawned;
        if (_thisWaveUnspawnedHasBoss || LeftEnemies.Any(x => x.IsBoss))
        {
            count += 100;
        }

        var waves = DataManager.Instance.LevelWaveData[CurrentLevelId];
        for (int i = CurrentWaveNumber + 1; i < waves.Length; i++)
        {
            foreach(var subwave in waves[i].SubWaves)
            {
                count += subwave.MonsterCount;
                if (subwave.MonsterType.IsOneOf("Hypnocrab", "Warper", "Titan", "Napper"))
                {
                    count += 100; // boss
                }
            }
        }


        return count;
    }
}
