/*
 * Stages a four-legged boss fight: a startup coroutine runs a sacrifice that kills every other
 * remaining enemy, plays leg and body intro animations, then walks without end by moving one leg
 * target at a time. Each frame, while KeepUpdating is set and the enemy is alive, a two-bone
 * solver turns each leg's two pivots so its tip reaches its effector, using the law of cosines.
 * KeepUpdating is cleared while the timeline poses the legs, and the effectors are snapped to the
 * tips before solving resumes. PathMovementSuspended on the shared Enemy is switched on and off
 * around each scripted pause.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Playables;

public class Boss3IK : MonoBehaviour
{

    public Boss3IKLeg FLLeg;
    public Boss3IKLeg FRLeg;
    public Boss3IKLeg BLLeg;
    public Boss3IKLeg BRLeg;
    public UIWidget widget;
    public UITweener[] bodyTweeners;
    /// <summary>
    /// Gates the IK solve in Update; it stays false while the PlayableDirector timeline drives the
    /// leg poses.
    /// </summary>
    public bool KeepUpdating;
    private Enemy _enemy;

    /// <summary>
    /// Puts each effector where its tip already is, so when the solver takes over it aims at the
    /// pose the timeline left and the legs do not jump.
    /// </summary>
    private void MoveEffectorsToTips()
    {
        FLLeg.TipEffector.SetPosition(FLLeg.Tip.position);
        FRLeg.TipEffector.SetPosition(FRLeg.Tip.position);
        BLLeg.TipEffector.SetPosition(BLLeg.Tip.position);
        BRLeg.TipEffector.SetPosition(BRLeg.Tip.position);
    }

    public void Start()
    {
        _enemy = GetComponentInParent<Enemy>();
        StartCoroutine(BossRun());
    }
    
    /// <summary>
    /// Endless round-robin of effectors in the order back right, front right, back left, front
    /// left; the foreach in BossRun never ends by itself, so the walk lasts as long as the
    /// coroutine.
    /// </summary>
    private IEnumerable<Boss3IKEffector> LegStream()
    {
        while(true)
        {
            yield return BRLeg.TipEffector;
            yield return FRLeg.TipEffector;
            yield return BLLeg.TipEffector;
            yield return FLLeg.TipEffector;
        }            
    } 
    
    private IEnumerator LegsOutAnimation()
    {
        PlayableDirector director = GetComponent<PlayableDirector>();
        director.Play();
        // Body tweeners are rewound and disabled so the body holds its start pose until
        // BodyUpAnimation plays them forward.
        bodyTweeners.Each(x => x.ResetToBeginning());
        bodyTweeners.Each(x => x.enabled = false);
        KeepUpdating = false;
        
        // The waits line up splash sounds with the timeline and add up to 1.33 + 0.83 + 1.0 + 0.66
        // + 3.18 = 7.0 seconds before control returns to the solver.
        yield return new WaitForSeconds(1.33f);
        SoundsManager.Instance.PlayOneShot("WaterSplash");
        yield return new WaitForSeconds(0.83f);
        SoundsManager.Instance.PlayOneShot("WaterSplash");
        yield return new WaitForSeconds(1.0f);
        SoundsManager.Instance.PlayOneShot("WaterSplash");
        yield return new WaitForSeconds(0.66f);
        SoundsManager.Instance.PlayOneShot("WaterSplash");
        yield return new WaitForSeconds(3.18f);
        
        // Must run before KeepUpdating is set, otherwise the first solved frame would aim at stale
        // effector positions.
        MoveEffectorsToTips();
        
        KeepUpdating = true;
        director.Stop();
    }
    
    private IEnumerator BodyUpAnimation()
    {
        bodyTweeners.Each(x => x.PlayForward());
        SoundsManager.Instance.PlayOneShot("WaterSplash");
        yield return new WaitForSeconds(3.2f);
        SoundsManager.Instance.PlayOneShot("WaterSplash");
        yield return new WaitForSeconds(3.8f);
        // Gives the body tweeners a 2-second duration for any later playback.
        bodyTweeners.Each(x => x.duration = 2.0f);
    }
    
    private IEnumerator BossRun()
    {
        // The boss widget stays hidden during the sacrifice and is shown again only after the
        // titan cap is up.
        widget.alpha = 0f;
        _enemy.PathMovementSuspended = true;
        ImmortalManager.Instance.Boss3SacrificeAnimation.gameObject.SetActive(true);
        ImmortalManager.Instance.Boss3SacrificeAnimation.ResetTweensToBeginning();
        ImmortalManager.Instance.Boss3SacrificeAnimation.Play(true);
        
        TweenAlpha sacrificeAlphaTween = ImmortalManager.Instance.Boss3SacrificeAnimation.GetComponent<TweenAlpha>();
        SoundsManager.Instance.PlayOneShot("TimeSlowDown");
        // Playing, rewinding and playing again makes the fade start from its first frame whatever
        // state it was left in.
        sacrificeAlphaTween.PlayForward();
        sacrificeAlphaTween.ResetToBeginning();
        sacrificeAlphaTween.PlayForward();
        yield return new WaitForSeconds(2.0f);
        ImmortalManager.Instance.Boss3SacrificeLake.gameObject.SetActive(true);
        ImmortalManager.Instance.Boss3SacrificeLake.ResetToBeginning();
        ImmortalManager.Instance.Boss3SacrificeLake.PlayForward();
        
        // Runs until only one enemy is left, so it relies on each fully damaged enemy leaving
        // LeftEnemies; each kill marks the victim leechedDry, deals 100% damage and waits 0.2 s,
        // so three other enemies take at least 0.6 s.
        while (WaveManager.Instance.LeftEnemies.Count > 1)
        {
            int enemyIndex = UnityEngine.Random.Range(0, WaveManager.Instance.LeftEnemies.Count);
            Enemy enemy = WaveManager.Instance.LeftEnemies[enemyIndex];
            // When the random pick is the boss itself the loop continues without yielding, so a
            // new pick is made in the same frame.
            if (enemy == _enemy)
                continue;
            
            enemy.leechedDry = true;
            enemy.ReportOutsidePercentDamage(1.0f, true);
        
            SoundsManager.Instance.PlayOneShot("BossSacrificeSplat");
            
            yield return new WaitForSeconds(0.2f);
        }
        
        sacrificeAlphaTween.PlayReverse();
        yield return new WaitForSeconds(1f);
        SoundsManager.Instance.PlayOneShot("NewWave");
        yield return new WaitForSeconds(1.0f);
        ImmortalManager.Instance.Boss3SacrificeAnimation.gameObject.SetActive(false);
        
        ImmortalManager.Instance.Boss3TitanCap.alpha = 1.0f;
        ImmortalManager.Instance.Boss3TitanCap.gameObject.SetActive(true);
        yield return null;
        widget.alpha = 1f;
        // Each nested coroutine runs to completion before the next starts: 7 s of legs, then 7 s
        // of body.
        yield return LegsOutAnimation();
        yield return BodyUpAnimation();
        ImmortalManager.Instance.Boss3TitanCap.cachedGameObject.SetActive(false);
        _enemy.PathMovementSuspended = false;

        // Uses wall-clock UTC time, so the 55-second check is not affected by Time.timeScale.
        DateTime walkStartTime = DateTime.UtcNow;
        bool didCuriosity = false;
        
        foreach (Boss3IKEffector leg in LegStream())
        {
            // Each step waits for one effector's full 2.5 s arc and boom before the next leg
            // moves.
            yield return leg.AnimatePosition(transform.position);
            
            // as a global boss ability do the 'curious' check
            if (didCuriosity)
                continue;
            // Checked after every leg step, so the curiosity sequence fires once, after the first
            // step that ends past 55 s of walking.
            if ((DateTime.UtcNow-walkStartTime).TotalSeconds > 55f)
            {
                didCuriosity = true;
                _enemy.PathMovementSuspended = true;
                yield return new WaitForSeconds(3.0f);
                // The front-left leg pokes at a fixed world point (-0.8, 0.2, 0) and then steps
                // back to its normal offset from the body.
                yield return FLLeg.TipEffector.AnimateCuriosity(new Vector3(-0.8f, 0.2f));
                yield return FLLeg.TipEffector.AnimatePosition(transform.position);
                yield return new WaitForSeconds(3.0f);
                _enemy.PathMovementSuspended = false;
            }
        }
    }

    public void Update()
    {
        if (_enemy.IsAlive && KeepUpdating)
        {
            DoUpdate(FLLeg);
            DoUpdate(BLLeg);
            DoUpdate(FRLeg);
            DoUpdate(BRLeg);
        }
    }
    
    /// <summary>
    /// Two-bone IK for one leg: the leg bone, the claw bone and the line from LegPivot to the
    /// effector form a triangle whose angles set both pivot rotations.
    /// </summary>
    public void DoUpdate(Boss3IKLeg leg)
    {
        // Called before legLength, clawLength and targetLength are read, so the solve uses the
        // values from this call.
        leg.RecalculateLengths();

        // Rest offsets between each bone's actual direction and its pivot's up axis; adding them
        // back makes the bones, not the pivot axes, match the solved angles.
        float angleAPivot = Vector3.Angle(leg.ClawPivot.position - leg.LegPivot.position, leg.LegPivot.up);
        float angleBPivot = Vector3.Angle(leg.Tip.position - leg.ClawPivot.position, leg.ClawPivot.up);
        float targetLengthSquared = leg.targetLength * leg.targetLength;
        float clawLengthSquared = leg.clawLength * leg.clawLength;
        float legLengthSquared = leg.legLength * leg.legLength;
        
        // Law of cosines for the angle at the leg pivot; for lengths 1, 1, 1 the cosine is (1 + 1
        // - 1) / 2 = 0.5, giving 60 degrees. The cosine stays within [-1, 1] only while
        // targetLength is between |legLength - clawLength| and legLength + clawLength.
        float cosALegPivot = (targetLengthSquared + legLengthSquared - clawLengthSquared) / (2 * leg.targetLength * leg.legLength);
        double angleALegPivot = Mathf.Acos(cosALegPivot) * 180 / Math.PI;
        
        // The direction toward the effector, shifted by 90 degrees, is the base both pivot
        // rotations are measured from.
        float baseAngle = leg.LegPivot.position.GetAngleTowards(leg.TipEffector.transform.position) - 90;
        
        // Angle at the tip, between the claw bone and the target line; 60 degrees in the 1, 1, 1
        // example.
        float cosClawPivot = (clawLengthSquared + targetLengthSquared - legLengthSquared) / (2 * leg.clawLength * leg.targetLength);
        double angleBClawPivot = Mathf.Acos(cosClawPivot) * 180 / Math.PI;

        // The angles of a triangle add up to 180, so this is the bend at the claw pivot: 180 - 60
        // - 60 = 60 in the example.
        double angleCPivot = 180 - angleALegPivot - angleBClawPivot;

        float angleBLegPivot = (float)angleALegPivot + angleAPivot;
        
        // Claw direction relative to the base: 60 - 180 + 60 = -60 in the example, against +60 for
        // the leg bone, a 120-degree turn at the knee, before the rest offset is added.
        float angleBClawPivotFinal = (float)angleALegPivot - 180f + (float)angleCPivot + angleBPivot;

        // Mirrors the bend so legs on opposite sides of the body fold in opposite directions.
        float directionMultiplier = leg.isRightOfCenter ? 1 : -1;
        
        leg.LegPivot.transform.rotation = Quaternion.Euler(0, 0, baseAngle + (directionMultiplier * angleBLegPivot));
        leg.ClawPivot.transform.rotation = Quaternion.Euler(0, 0, baseAngle + (directionMultiplier * angleBClawPivotFinal));
    }
}
