/*
 * Dash skill: between the base start and finish it doubles the wing sprite heights from 40 to 80
 * and sets the enemy to four times speed for 2 seconds, then sets both back.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class DashSkill : EnemySkill
{
    public UISprite wingL;
    public UISprite wingR;
    
    public override IEnumerator FireSkill()
    {
        yield return base.FireSkill();
        
        var parentEnemy = GetComponentInParent<Enemy>();

        wingL.height = 80;
        wingR.height = 80;
        parentEnemy.speedMultiplier = 4f;
        
        yield return new WaitForSeconds(2.0f);

        parentEnemy.speedMultiplier = 1f;
        wingL.height = 40;
        wingR.height = 40;
        yield return base.FinishSkill();
    }
}
