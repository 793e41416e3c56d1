/*
 * When an enemy dies, spawns two smaller Matroszka enemies on the same path, one behind it and one
 * ahead. Each child carries this skill one level lower, and splitting stops at level 1, so a level
 * 5 enemy yields up to 30 descendants. Each child is registered with WaveManager so it counts
 * toward the wave's kill total.
 */
using UnityEngine;

public class SplitSkill : MonoBehaviour
{
    public int currentLevel = 5;
    /// <summary>
    /// Indexed by currentLevel, so levels stay within 0 to 5; a level 3 death places its children
    /// 20 units either way.
    /// </summary>
    private int[] distances = new[] {5, 10, 15, 20, 30, 40};

    SubWaveData SplitTemplate(SubWaveData baseData, int level) {

        var isLateGame = WaveManager.Instance.CurrentWorldIndex >= 4;
        var lateMult = isLateGame ? 2 : 1;

        // Speed and HP scale with level: level 4 gives speed 48 and HP 60, which doubles to 120
        // from world 4 on. Delay, interval, count and subwave index are copied from the parent's
        // subwave.
        return new SubWaveData {
            MonsterType = "Matroszka",
            PathSpeed = (int) (60f * (level/5f)),
            Delay = baseData.Delay,
            Intervals = baseData.Intervals,
            MonsterHP = level * 15 * lateMult,
            MonsterSkillDelay = 0,
            MonsterSkillInterval = 0,
            MonsterCount = baseData.MonsterCount,
            subWaveIndex = baseData.subWaveIndex,
        };
    }

    public void OnDeath(Enemy parentEnemy)
    {
        if (currentLevel == 1)
            return;
        var newProgression1 = parentEnemy.pathProgress.Distance - distances[currentLevel];
        var newProgression2 = parentEnemy.pathProgress.Distance + distances[currentLevel];

        // Clamped so both children stay on the rail, between its start and its end.
        newProgression1 = Mathf.Max(newProgression1, 0);
        newProgression2 = Mathf.Min(newProgression2, parentEnemy.pathProgress.path.RailLength);

        MakeEnemy(parentEnemy, newProgression1);
        MakeEnemy(parentEnemy, newProgression2);
    }

    private void MakeEnemy(Enemy parentEnemy, float newPathDistance)
    {
        var newEnemy = EnemyFactory.Instance.MakeEnemy("Matroszka");
        newEnemy.transform.parent = WaveManager.Instance.MonsterSpawner.transform;

        // The template uses this enemy's level, not the child's, so the children of a level 5
        // enemy get speed 60 and HP 75.
        newEnemy.Initialize(SplitTemplate(parentEnemy.subwaveData, currentLevel), parentEnemy.pathProgress.path);
        newEnemy.pathProgress.Distance = newPathDistance;
        newEnemy.transform.position = newEnemy.pathProgress.GetPosition();

        var newSplitLevel = currentLevel - 1;
        // The child's own SplitSkill is set one level lower, which ends the chain once it reaches
        // 1.
        newEnemy.visuals.GetComponent<SplitSkill>().currentLevel = newSplitLevel;

        var enemyTransform = newEnemy.visuals.transform;

        if (parentEnemy.IsShadowMarked)
        {
            newEnemy.ShadowMark();
        }

        // Scale shrinks by 0.1 per level, from 0.9 at level 4 to 0.6 at level 1; any other level
        // keeps the prefab's scale.
        if (newSplitLevel == 4)
        {
            enemyTransform.localScale = Vector3.one * 0.9f;
        }
        if (newSplitLevel == 3)
        {
            enemyTransform.localScale = Vector3.one * 0.8f;
        }
        if (newSplitLevel == 2)
        {
            enemyTransform.localScale = Vector3.one * 0.7f;
        }
        if (newSplitLevel == 1)
        {
            enemyTransform.localScale = Vector3.one * 0.6f;
        }


        // Adds the child to the enemy list and raises the wave total, so the wave does not end
        // until the children die too.
        WaveManager.Instance.RegisterSideAddedEnemy(newEnemy);
    }
}
