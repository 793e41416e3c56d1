/*
 * Parses three JSON assets into level-keyed tables on a static content object, created in Awake
 * and filled in Start, so readers must come after Start. It also numbers each wave's sub-waves.
 */
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public class DataManager : MonoBehaviour
{
    public TextAsset waveDataText;
    public TextAsset levelsDataText;

    public TextAsset levelListDataText;

    /// <summary>
    /// Holds the content object, not this component.
    /// </summary>
    public static DataManagerContent Instance;

    public void Awake()
    {
        Instance = new DataManagerContent();
    }

    void Start()
    {
        // ToDictionary throws if two levels share a LevelId.
        Instance.LevelWaveData = JsonUtility.FromJson<LevelWaveDataWrapper>(waveDataText.text).Levels.ToDictionary(x => x.LevelId, x => x.Waves);
        Instance.LevelLayoutData = JsonUtility.FromJson<LevelsLayoutDataWrapper>(levelsDataText.text).Levels.ToDictionary(x => x.LevelId);
        Instance.LevelsList = JsonUtility.FromJson<WorldLayoutDataWrapper>(levelListDataText.text).Levels;

        // Indexes the same entries as LevelsList by id.
        Instance.LevelInfoData = Instance.LevelsList.ToDictionary(x => x.LevelId);

        foreach (var levelWaveData in Instance.LevelWaveData.Values)
        {
            foreach (var waveData in levelWaveData)
            {
                // Restarts at 0 in every wave, so three sub-waves get 0, 1 and 2.
                var subWaveIndex = 0;
                foreach (var subWaveData in waveData.SubWaves)
                    subWaveData.subWaveIndex = subWaveIndex++;
            }
        }
    }

    void Update()
    {
    }

    public class DataManagerContent
    {
        public WorldLayoutData[] LevelsList { get; set; }
        public Dictionary<string, WorldLayoutData> LevelInfoData { get; set; }
        public Dictionary<string, LevelsLayoutData> LevelLayoutData { get; set; }
        public Dictionary<string, WaveData[]> LevelWaveData { get; set; }
    }
}
