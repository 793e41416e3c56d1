/*
 * Chains an elemental shock from a struck enemy to the enemies nearest it. Each step multiplies
 * the damage by the reduction factor and picks the remaining enemy closest to the last one hit.
 * The chain stops when no enemies remain or when the nearest one is farther than the distance
 * still left.
 */
using System.Collections.Generic;
using UnityEngine;

public class ElementalShockJumpingCharge
{
    public static void BeginJumping(Enemy enemy, float damageLeft, float damageReduction, float distanceLeft)
    {
        var enemies = WaveManager.Instance.LeftEnemies;
        enemies.Remove(enemy);

        var prevEnemy = enemy;
        while (true)
        {
            if (enemies.Count == 0)
                return;

            // Damage is reduced before the first jump, so with 100 damage and a 0.5 reduction the
            // first target takes 50.
            damageLeft *= damageReduction;
            Enemy targetEnemy = null;
            var minDist = float.MaxValue;
            foreach (var enem in enemies)
            {
                var dist = (enem.transform.localPosition - prevEnemy.transform.localPosition).magnitude;
                if (dist < minDist)
                {
                    targetEnemy = enem;
                    minDist = dist;
                }
            }
            // A jump needs its length left: with 10 left, a jump of 6 goes and leaves 4.
            if (minDist > distanceLeft)
                return;
            distanceLeft -= minDist;

            targetEnemy.DoElementalShock(damageLeft, prevEnemy);
            prevEnemy = targetEnemy;
            // Removing the enemy just hit keeps the chain from hitting it again.
            enemies.Remove(targetEnemy);
        }
    }
}
