using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds combat figures from the player's ranked skills; merged values are cached per
/// ImprovementType until ClearCache is called.
/// </summary>
public class StatsCalculator
{
    /// <summary>
    /// Holds one merged value per type; it must be cleared whenever skill ranks change or stale
    /// values are returned.
    /// </summary>
    private static readonly Dictionary<ImprovementType, float> cache = new Dictionary<ImprovementType, float>();

    #region STATS RETRIEVAL
    public static float CalculatePercentDamage(float maxHP, float basePercent)
    {
        return maxHP*basePercent;
    }

    public static float CalculateElementalDamageFactor(bool shadowMarked)
    {
        // With no elemental skills, MergeMultiply yields 1, so the factor starts neutral.
        float factor = 1 * ElementalDamageFactor;
        if(shadowMarked)
            factor *= MarkElementalDamageBonus;
        return factor;
    }

    public static float CalculateElementalEffectFactor(bool shadowMarked)
    {
        float factor = 1 * ElementalPowerFactor;
        if(shadowMarked)
        {
            factor *= MarkElementalPowerBonus;
        }
        return factor;
    }

    /// <summary>
    /// Multipliers are applied in sequence; since all are products, the order does not change the
    /// result, only which conditions apply.
    /// </summary>
    public static float CalculateHitDamage(bool firstHit, bool isCritical, bool oneShieldLeft, bool shadowMarked, bool pierced, bool smallRock, bool smallRockFullDamage, float frozenDamageModifier)
    {
        // Base damage is 10 scaled by the merged Damage multiplier and the frozen modifier; a
        // modifier of 0 zeroes the whole hit.
        var damage = 10 * Damage * frozenDamageModifier;

        if(firstHit)
            damage *= FirstHitDamageFactor;

        // Small rocks without the full-damage roll deal 30%, and then also get the SubRock factor
        // below, e.g. 10 × 0.3 × 1.5 = 4.5.
        if(smallRock && !smallRockFullDamage)
            damage *= 0.3f;
        
        if(smallRock)
            damage *= SubRockDamageFactor;

        // Criticals double damage before the ratio, so a ratio of 1 gives exactly ×2.
        if(isCritical)
            damage *= 2 * CriticalDamageRatio;

        if(oneShieldLeft)
            damage *= LastShieldDamageFactor;

        if(shadowMarked)
            damage *= MarkDamageBonus;

        if(pierced)
            damage *= PierceDamageIncrease;

        // Each ball in play adds 2%: 25 balls gives ×1.5.
        if(InventoryManager.HasOwned(UpgradeItemType.Guardian_BoltDamageIncrease))
            damage *= 1+BallBar.Instance.BallsInGame/50f;

        return damage;
    }

    public static TimeSpan CalculateAttackRate(bool oneShieldLeft)
    {
        float attackRate = AttackRate;
        if (oneShieldLeft)
            attackRate *= LastShieldAttackRateFactor;
        
        // Rate is hits per second, so 2 gives a 0.5 s interval; a zero rate would give an infinite
        // value and FromSeconds would throw.
        return TimeSpan.FromSeconds(1/attackRate);
    }
    
    public static int CalculateStartingBoltCount()
    {
        // Base of 5 plus the summed increase, truncated; SuperiorSupply then doubles, e.g. (5 + 2)
        // × 2 = 14.
        var count = 5 + (int)StartingRocksCountIncrease;

        if(InventoryManager.HasOwned(UpgradeItemType.SuperiorSupply))
            count *= 2;

        return count;
    }

    public static int CalculateStartingShieldCount()
    {
        var count = 5 + (int)StartingShieldsIncrease;

        if(InventoryManager.HasOwned(UpgradeItemType.SuperiorSupply))
            count *= 2;
        return count;
    }

    public static bool DetermineSucess(float chance)
    {
        // Random.value is in [0, 1], so a chance of 0 never succeeds and 1 almost always does.
        return UnityEngine.Random.value < chance;
    }
    #endregion

    #region EFFECT RETRIEVAL

    /// Chance to create a SubRock on hit

    public static float StatSubRockChance { get { return SubRockChance; }}
    /// Chance to create two SubRocks instead of one
    
    public static float StatSubRockTrippleChance { get { return SubRockTrippleChance; }}
    /// Chance to create a small rock with full damage
    
    public static float StatSubRockFullDamageChance { get { return SubRockFullDamageChance; }}
    /// Chance to spawn a new rock when lost a small rock

    public static float StatNewRockOnLostSmallRockChance { get { return SubRockLostNewRockChance; } }
    /// Chance to get rock back if not falled to boss

    public static float StatNotLooseRockChance { get { return ReclaimChance; }}
    /// Chance to spawn two crystals instead of one
 
    public static float StatDoubleCrystalChance { get { return DoubleCrystalsChance; }}
    /// How much additional crystals will possessed skill give

    public static float StatMarkedAdditionalCrystals{ get { return MarkedAdditionalCrystals; }}
    /// Chance to spawn a crystal on each hit
 
    public static float StatPerHitCrystalChance { get { return PerHitCrystalsChance; }}
    /// Chance to get one shield across soldiers in one line if none soldiers were destroyed

   public static float StatGetToShieldOnMissChance { get { return GetToShieldOnMissChance; }}
    /// Chance to spawn mark for one soldier in one line if none soldiers were destroyed

   public static float StatMassMarkOnMissChance { get { return MassMarkOnMissChance; }}
    /// Chance to replenish one shield after all rocks are used

    public static float StatShieldOnWaveEndChance { get { return ShieldOnWaveEndChance; }}
    /// Chance to replenish shield on mark hit
 
    public static float StatMarkHitShieldChance { get { return MarkHitShieldChance; }}
    /// Chance to spawn new rock on mark hit

    public static float StatMarkHitRockChance { get { return MarkHitRockChance; }}
    /// Chance to spawn new rock when all bolts are used

    public static float StatRockOnWaveEndChance { get { return RockOnWaveEndChance; }}
    /// Chance to make critical hit

    public static float StatCriticalChance { get { return CriticalChance; }}
    /// Chance to replenish rock on critical hit

    public static float StatCriticalNewRockChance { get { return CriticalNewRockChance; } }
    /// Chance to kill soldier with one hit 

    public static float StatInstantKillChance { get { return InstantKillChance; } }
    /// Chance to cause Shockwave on rock hit

    public static float StatInstantKillShockwaveChance { get { return InstantKillShockwaveChance; } }
    /// Default power of confuse

    public static float StatStartingEnemyCrippleFactor { get { return StartingEnemyCrippleFactor; } }
    /// Chance to spawn second confuse when soldier is created
 
    public static float StatStartingEnemyDoubleCrippleChance { get { return StartingEnemyDoubleCrippleChance; } }
    /// Power of confuse
 
    public static float StatFinishingEnemyCrippleFactor { get { return 0.3f; }}
    /// Chance to apply confuse when the soldier is near end of the journey

    public static float StatFinishingEnemyCrippleChance { get { return FinishingEnemyCrippleChance; }}
    /// <summary>
    /// Scaled by 1000 so a merged multiplier of 1 gives a speed of 1000.
    /// </summary>
    public static float StatRockSpeed { get { return 1000f * RockSpeed; }}

    /// Chance to spawn random mark on the soldier on the mark hit
    public static float StatMarkEnemyChance { get { return MarkEnemyChance; }}
    /// Chance to knockback when mark was hit
 
    public static float StatMarkKnockBackChance { get { return MarkKnockBackChance; }}
    /// Power of knockback when marked was hit
 
    public static float StatMarkKnockBackPower { get { return MarkKnockBackPower; }}
    /// Chance to ignore soldiers body on rock hit
 
    public static float StatPierceChance { get { return PierceChance; }}
    /// Damage increase from Instant Kill for shockwave
 
    public static float StatInstantKillShockwaveDamageFactor { get { return 0.3f; }}


    private static float Damage                    { get { return MergeMultiply(ImprovementType.Damage); }}
    private static float AttackRate                { get { return MergeMultiply(ImprovementType.AttackRate); }}
    private static float RockSpeed                 { get { return MergeMultiply(ImprovementType.RockSpeed); }}
    private static float CriticalChance            { get { return MergeAdd(ImprovementType.CriticalChance); }}
    private static float CriticalDamageRatio       { get { return MergeMultiply(ImprovementType.CriticalDamageRatio); }}
    private static float CriticalNewRockChance     { get { return MergeAdd(ImprovementType.CriticalNewRockChance); }}
    private static float InstantKillChance         { get { return MergeAdd(ImprovementType.InstantKillChance); }}
    private static float InstantKillShockwaveChance { get { return MergeAdd(ImprovementType.InstantKillShockwaveChance); }}
    private static float LastShieldDamageFactor    { get { return MergeMultiply(ImprovementType.LastShieldDamageFactor); }}
    private static float LastShieldAttackRateFactor { get { return MergeMultiply(ImprovementType.LastShieldAttackRateFactor); }}

    private static float SubRockChance             { get { return MergeAdd(ImprovementType.SubRockChance); }}
    private static float SubRockTrippleChance { get { return MergeAdd(ImprovementType.SubRockTrippleChance); }}
    private static float SubRockDamageFactor       { get { return MergeMultiply(ImprovementType.SubRockDamageFactor); }}
    private static float SubRockFullDamageChance   { get { return MergeAdd(ImprovementType.SubRockFullDamageChance); }}
    private static float SubRockLostNewRockChance  { get { return MergeAdd(ImprovementType.SubRockLostNewRockChance); }}

    private static float StartingShieldsIncrease   { get { return MergeAdd(ImprovementType.StartingShieldsIncrease); }}
    private static float ShieldOnWaveEndChance     { get { return MergeAdd(ImprovementType.ShieldOnWaveEndChance); }}
    private static float GetToShieldOnMissChance   { get { return MergeAdd(ImprovementType.GetToShieldOnMissChance); }}
    private static float MassMarkOnMissChance      { get { return MergeAdd(ImprovementType.MassMarkOnMissChance); }}

    private static float MarkEnemyChance           { get { return MergeAdd(ImprovementType.MarkEnemyChance); }}
    private static float MarkDamageBonus           { get { return MergeMultiply(ImprovementType.MarkDamageBonus); }}
    private static float MarkElementalPowerBonus   { get { return MergeMultiply(ImprovementType.MarkElementalPowerBonus); }}
    private static float MarkElementalDamageBonus  { get { return MergeMultiply(ImprovementType.MarkElementalDamageBonus); }}
    private static float MarkKnockBackChance       { get { return MergeAdd(ImprovementType.MarkKnockBackChance); }}
    private static float MarkKnockBackPower        { get { return MergeMultiply(ImprovementType.MarkKnockBackPower); }}
    private static float MarkHitRockChance         { get { return MergeAdd(ImprovementType.MarkHitRockChance); }}
    private static float MarkHitShieldChance       { get { return MergeAdd(ImprovementType.MarkHitShieldChance); }}

    private static float StartingEnemyDoubleCrippleChance { get { return MergeAdd(ImprovementType.StartingEnemyDoubleCrippleChance); } }
    private static float StartingEnemyCrippleFactor { get { return MergeAdd(ImprovementType.StartingEnemyCrippleFactor); } }

    private static float FinishingEnemyCrippleChance  { get { return MergeAdd(ImprovementType.FinishingEnemyCrippleChance); } }

    private static float ElementalDamageFactor     { get { return MergeMultiply(ImprovementType.ElementalDamageFactor); } }
    private static float ElementalPowerFactor      { get { return MergeMultiply(ImprovementType.ElementalEffectFactor); } }

    private static float PierceChance              { get { return MergeAdd(ImprovementType.PierceChance); }}
    private static float PierceDamageIncrease      { get { return MergeMultiply(ImprovementType.PierceDamageIncrease); }}

    private static float ReclaimChance             { get { return MergeAdd(ImprovementType.ReclaimChance); }}

    private static float FirstHitDamageFactor      { get { return MergeMultiply(ImprovementType.FirstHitDamageFactor); } }

    private static float DoubleCrystalsChance      { get { return MergeAdd(ImprovementType.DoubleCrystalsChance); } }
    private static float PerHitCrystalsChance      { get { return MergeAdd(ImprovementType.PerHitCrystalsChance); } }
    private static float MarkedAdditionalCrystals  { get { return MergeMultiply(ImprovementType.MarkedAdditionalCrystals); } }

    private static float StartingRocksCountIncrease{ get { return MergeAdd(ImprovementType.StartingRocksCountIncrease); } }

    private static float RockOnWaveEndChance       { get { return MergeAdd(ImprovementType.RockOnWaveEndChance); }}

    /// <summary>
    /// Additive stats start at 0, so an unskilled chance is 0.
    /// </summary>
    private static float MergeAdd(ImprovementType type)
    {
        return Merge(type, (a, v) => a + v, 0);
    }
    /// <summary>
    /// Multiplicative stats start at 1, so with no skills they leave values unchanged.
    /// </summary>
    private static float MergeMultiply(ImprovementType type)
    {
        return Merge(type, (a, v) => a * v, 1);
    }
    /// <summary>
    /// Only skills with rank above zero count; the first result is cached even if skillsCache is
    /// incomplete at that moment.
    /// </summary>
    private static float Merge(ImprovementType type, Func<float, float, float> aggregate, float defVal)
    {
        if (cache.ContainsKey(type))
            return cache[type];
        
        float res = defVal;
        // Requires SkillsManager.Instance to exist on the first lookup of each type.
        var skills = SkillsManager.Instance.skillsCache.Where(x => x.improvementType == type && x.currentRank > 0).ToList();
        foreach (var skill in skills)
        {
            res = aggregate(res, skill.GetPowerValue());
        }
        cache.Add(type, res);
        return res;
    }

    public static void ClearCache()
    {
        cache.Clear();
    }
    #endregion
}
