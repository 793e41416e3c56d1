/*
 * Hatches an egg: once the growth tween's duration has passed, it spawns an Egger enemy at the
 * parent egg's position and path progress, registers it with the wave, plays the burst tweens and
 * then kills the egg with full damage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class EggBehaviour : MonoBehaviour
{
    public TweenScale growthTween;
    public TweenScale boomScaleTween;
    public TweenAlpha boomAlphaTween;
    
    /// <summary>
    /// The hatchling keeps the base wave's HP, timing and subwave index, gets its own speed and
    /// skill timing, and gives no score.
    /// </summary>
    private SubWaveData HatchlingTemplate(SubWaveData baseData)
    {
        return new SubWaveData
        {
            MonsterType = "Egger",
            PathSpeed = 140,
            Delay = baseData.Delay,
            Intervals = baseData.Intervals,
            MonsterHP = baseData.MonsterHP,
            MonsterSkillDelay = 5,
            MonsterSkillInterval = 15,
            MonsterCount = baseData.MonsterCount,
            subWaveIndex = baseData.subWaveIndex,
            noScore = true
        };
    }
    
    public IEnumerator Start()
    {
        yield return new WaitForSeconds(growthTween.duration);
        Enemy parentEnemy = GetComponentInParent<Enemy>();
        
        Enemy newEnemy = EnemyFactory.Instance.MakeEnemy("Egger");
        
        newEnemy.transform.parent = WaveManager.Instance.MonsterSpawner.transform;
        newEnemy.transform.position = parentEnemy.transform.position;
        newEnemy.Initialize(HatchlingTemplate(parentEnemy.subwaveData), parentEnemy.pathProgress.path);
        newEnemy.pathProgress.SetTotalProgress(parentEnemy.pathProgress.GetTotalProgress());
        // A short hit cooldown applied to the new hatchling.
        newEnemy.HitCooldown = TimeSpan.FromSeconds(0.2f);
        
        WaveManager.Instance.RegisterSideAddedEnemy(newEnemy);
        yield return new WaitForSeconds(0.2f);
        
        boomScaleTween.ResetToBeginning();
        boomScaleTween.PlayForward();
        boomAlphaTween.ResetToBeginning();
        boomAlphaTween.PlayForward();
        
        yield return new WaitForSeconds(0.1f);
        
        // Killed after the burst has started, so the burst effect is already playing when the egg
        // is destroyed.
        parentEnemy.ReportOutsidePercentDamage(1.0f, true);
    }
}
