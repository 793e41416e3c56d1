/*
 * Sets the parent enemy to a random speed multiplier between 0.1 and 2, which stays until
 * something else changes it.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class DribbleSkil : EnemySkill
{
    private Enemy _parentEnemy;
    
    public void Start()
    {
        // Cached here, so FireSkill relies on Start having run first.
        _parentEnemy = GetComponentInParent<Enemy>();    
    }
    public override IEnumerator FireSkill()
    {
        yield return base.FireSkill();
        _parentEnemy.speedMultiplier = UnityEngine.Random.Range(0.1f, 2f);
        
        yield return base.FinishSkill();
    }
}
