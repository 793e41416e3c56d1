/*
 * Scores a level by comparing kills against a precomputed maximum. Init sums the best possible
 * score of every scoring subwave, ScoreKill adds a monster's value scaled by how early on its path
 * it died, and GetScoreRatio divides the two. Both values are shared statics, so Init runs before
 * each level's kills.
 */
using UnityEngine;

public class GameplayScoreManager
{
    private static float _maxPossibleScore;
    private static float _currentScore;
    
    public static void Init(string levelId)
    {
        _currentScore = 0;
        _maxPossibleScore = CalculateMaxPossibleScore(levelId);
    }

    public static float GetScoreRatio()
    {
        return _currentScore/_maxPossibleScore;
    }

    public static void ScoreKill(SubWaveData subwaveData, float progress)
    {
        // A kill at progress 0.25 earns 0.75 of the monster's maximum; a kill at progress 1 earns
        // nothing.
        _currentScore += MaxMonsterScore(subwaveData) * (1 - progress);
    }

    private static float CalculateMaxPossibleScore(string levelId)
    {
        float result = 0;
        if (!DataManager.Instance.LevelWaveData.ContainsKey(levelId)) return 0;

        var allWaves = DataManager.Instance.LevelWaveData[levelId];
        foreach (var wave in allWaves)
        {
            foreach (var subWave in wave.SubWaves)
            {
                if(subWave.noScore)
                    continue;

                var monsterScore = MaxMonsterScore(subWave);
                // Matroszka entries count 5.5 times toward the maximum, while ScoreKill applies no
                // such factor to each kill.
                monsterScore *= SpawningAdjustment(subWave.MonsterType);
                result += monsterScore*subWave.MonsterCount;
            }
        }
        return result;
    }

    private static float SpawningAdjustment(string monsterType)
    {
        if (monsterType == "Matroszka")
        { return 5.5f;}

        return 1;
    }

    private static float MaxMonsterScore(SubWaveData subWave)
    {
        var monsterScoreFactor = MonsterScoreFactor(subWave.MonsterType);
        // Interval is 1 for a single monster and at least 0.1 otherwise, so dense spawns score
        // more without dividing by zero. For example, factor 2, HP 100, speed 60 and interval 0.5
        // give 24000.
        var interval = subWave.MonsterCount == 1 ? 1 : Mathf.Max(subWave.Intervals, 0.1f);
        // Napper's score uses a speed of 1 instead of its PathSpeed.
        var speed = subWave.MonsterType == "Napper" ? 1f : subWave.PathSpeed;
        return monsterScoreFactor * subWave.MonsterHP * speed / interval;
    }

    private static float MonsterScoreFactor(string monsterType)
    {
        if (monsterType == "Healer")   {return 2;}
        if (monsterType == "Shield") { return 2; }
        if (monsterType == "Dasher") { return 2; }
        if (monsterType == "Egger") { return 2.5f; }

        if (monsterType == "Matroszka") { return 2.5f; }

        if (monsterType.IsOneOf("Hypnocrab", "Warper")) { return 4; }
        if (monsterType.IsOneOf("Titan", "Napper")) { return 6; }

        return 1;
    }
}
