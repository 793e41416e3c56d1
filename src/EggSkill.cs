/*
 * Lays an egg: after a random delay of up to 8 seconds the parent enemy stops, the base skill
 * starts, and a stationary Egg enemy is spawned at the parent's position and path progress and
 * registered with the wave. After the base finish and another 0.55 s, the wiggle and normal speed
 * come back.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class EggSkill : EnemySkill
{
    public GameObject egg;
    public TweenPosition bodyWiggle;

    /// <summary>
    /// The egg does not move (PathSpeed 0), has 25 HP, gives no score, and keeps the parent's
    /// interval, count and subwave index.
    /// </summary>
    private SubWaveData EggTemplate(SubWaveData original)
    {
        return new SubWaveData
        {
            MonsterType = "Egg",
            PathSpeed = 0,
            Delay = 4,
            Intervals = original.Intervals,
            MonsterHP = 25,
            MonsterSkillDelay = 3,
            MonsterSkillInterval = 6,
            MonsterCount = original.MonsterCount,
            subWaveIndex = original.subWaveIndex,
            noScore = true
        };
    }

    public override IEnumerator FireSkill()
    {
        var parentEnemy = GetComponentInParent<Enemy>();

        float delay = Random.value * 8;
        yield return new WaitForSeconds(delay);
        
        parentEnemy.speedMultiplier = 0f;
        yield return base.FireSkill();        
        yield return new WaitForSeconds(0.55f);
        // The wiggle is turned off while the egg is laid and turned back on at the end.
        bodyWiggle.enabled = false;
        
        Enemy newEnemy = EnemyFactory.Instance.MakeEnemy("Egg");
        
        newEnemy.transform.parent = WaveManager.Instance.MonsterSpawner.transform;
        newEnemy.transform.position = parentEnemy.transform.position;
        newEnemy.Initialize(this.EggTemplate(parentEnemy.subwaveData), parentEnemy.pathProgress.path);
        // Copying the parent's path progress puts the egg on the path exactly where it was laid.
        newEnemy.pathProgress.SetTotalProgress(parentEnemy.pathProgress.GetTotalProgress());
        
        WaveManager.Instance.RegisterSideAddedEnemy(newEnemy);

        yield return base.FinishSkill();
        yield return new WaitForSeconds(0.55f);
        bodyWiggle.enabled = true;
        parentEnemy.speedMultiplier = 1f;
    }
}
