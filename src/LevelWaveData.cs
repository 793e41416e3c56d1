/*
 * Serializable shape of per-level wave data. Each level has ordered waves, each wave has ordered
 * subwaves, and each subwave holds one monster type with its count, timing, HP, skill timing and
 * path choice.
 */
using System;

[Serializable]
public class LevelWaveDataWrapper
{
    public LevelWaveData[] Levels;
}

[Serializable]
public class LevelWaveData
{
    public string LevelId;
    public WaveData[] Waves;
}

[Serializable]
public class WaveData
{
    public SubWaveData[] SubWaves;
}

[Serializable]
public class SubWaveData
{
    public int subWaveIndex;
    public bool noScore;
    public string MonsterType;
    public int PathSpeed;
    public float Delay;
    public float Intervals;
    public int MonsterHP;
    public float MonsterSkillDelay;
    public float MonsterSkillInterval;
    public int MonsterCount;
    public bool UseAlternativePath;
}
