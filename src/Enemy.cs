using System;
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// A demon walking its rail toward the ballista. Bolts, elements and guardians hurt it; killed, it
/// pays crystals and score; at the rail's end it costs a shield (a boss costs them all).
/// </summary>
public class Enemy : Hitable
{
    private const float CrystalsPerHP = 0.1f;
    private const float PerHitCrystals = 10f;
    private const float StunSeconds = 1f;
    private const float NearEndProgress = 0.8f;

    private const float FrozenSpeedFactor = 0.3f;
    private const float FrozenDamageModifier = 1.5f;
    private const float IceSeconds = 3f;
    private const float IceDamage = 10f;
    private const float BurnSeconds = 3f;
    private const float BurnDamagePerSecond = 10f;
    private const float ShockDamage = 20f;
    private const float ShockJumpFactor = 0.8f;
    private const float ShockRange = 800f;

    private const float HealRange = 200f;
    private const float HealFraction = 0.2f;
    private const float HealerInverseChance = 0.5f;

    public GameObject visuals;

    public SubWaveData subwaveData;
    public RailPathProgress pathProgress;
    public float speedMultiplier = 1f;
    public bool leechedDry;
    public bool PathMovementSuspended;
    public TimeSpan HitCooldown;

    private float _hp;
    private float _maxHp;
    private bool _gone;
    private bool _wasHit;
    private bool _shadowMarked;
    private bool _nearEnd;
    private float _frozenTime;
    private float _burnTime;
    private float _burnDamagePerSecond;
    private float _stunTime;
    private EnemySkill[] _skills;

    public bool IsAlive { get { return !_gone; } }

    public bool IsBoss { get { return subwaveData.MonsterType.IsOneOf("Hypnocrab", "Warper", "Titan", "Napper"); } }

    public bool IsShadowMarked { get { return _shadowMarked; } }

    private bool IsHealer { get { return subwaveData.MonsterType == "Healer"; } }

    /// <summary>
    /// Starts at the rail's start with full hit points; skills (and a Healer's heal) run on the
    /// subwave's skill timer.
    /// </summary>
    public void Initialize(SubWaveData data, RailPath path)
    {
        subwaveData = data;
        _hp = _maxHp = data.MonsterHP;
        pathProgress = new RailPathProgress(path);
        transform.localPosition = pathProgress.GetPosition();

        _skills = GetComponentsInChildren<EnemySkill>(false);
        if (_skills.Length > 0 || IsHealer)
            StartCoroutine(UseSkills());
    }

    /// <summary>
    /// Only enemies coming out of the portal (still at the rail's start) take the portal's damage.
    /// </summary>
    public void Start()
    {
        if (pathProgress.Distance > 0)
            return;

        var factor = StatsCalculator.StatStartingEnemyCrippleFactor;
        if (StatsCalculator.DetermineSucess(StatsCalculator.StatStartingEnemyDoubleCrippleChance))
            factor *= 2;
        if (factor > 0)
            ReportOutsidePercentDamage(factor, false);
    }

    public void Update()
    {
        if (_gone)
            return;

        var dt = Time.deltaTime;
        _frozenTime -= dt;
        _stunTime -= dt;
        if (_burnTime > 0)
        {
            _burnTime -= dt;
            TakeDamage(_burnDamagePerSecond * dt, false);
        }

        if (_gone || PathMovementSuspended)
            return;

        if (HitCooldown > TimeSpan.Zero)
            HitCooldown -= TimeSpan.FromSeconds(dt);

        var speed = subwaveData.PathSpeed * speedMultiplier;
        if (_frozenTime > 0)
            speed *= FrozenSpeedFactor;
        if (_stunTime > 0)
            speed = 0;

        if (!pathProgress.AdvanceCurrentPath(speed))
        {
            Escape();
            return;
        }
        transform.localPosition = pathProgress.GetPosition();

        if (!_nearEnd && pathProgress.GetTotalProgress() >= NearEndProgress)
            NearEnd();
    }

    /// <summary>
    /// Once per enemy: the slow-motion guardian may start, and the last-chance skill may deal 30%
    /// of its maximum life.
    /// </summary>
    private void NearEnd()
    {
        _nearEnd = true;
        Catapult.Instance.slowMoHandler.LaunchSlowMotion();
        if (StatsCalculator.DetermineSucess(StatsCalculator.StatFinishingEnemyCrippleChance))
            ReportOutsidePercentDamage(StatsCalculator.StatFinishingEnemyCrippleFactor, false);
    }

    private IEnumerator UseSkills()
    {
        yield return new WaitForSeconds(subwaveData.MonsterSkillDelay);
        while (true)
        {
            if (IsHealer)
                Heal();
            foreach (var skill in _skills)
                yield return skill.FireSkill();
            yield return new WaitForSeconds(subwaveData.MonsterSkillInterval);
        }
    }

    /// <summary>
    /// Gives the other enemies near the healer 20% of their maximum life; with the healer guardian
    /// half of the heals take that much instead.
    /// </summary>
    private void Heal()
    {
        var hurt = InventoryManager.HasOwned(UpgradeItemType.Guardian_HealerInverseChance)
                   && StatsCalculator.DetermineSucess(HealerInverseChance);
        var near = WaveManager.Instance.LeftEnemies
            .Where(x => x != this && (x.transform.localPosition - transform.localPosition).magnitude <= HealRange);
        foreach (var enemy in near)
        {
            if (hurt)
                enemy.ReportOutsidePercentDamage(HealFraction, false);
            else
                enemy._hp = Mathf.Min(enemy._maxHp, enemy._hp + StatsCalculator.CalculatePercentDamage(enemy._maxHp, HealFraction));
        }
    }

    /// <summary>
    /// The bolt's elements go off on the first enemy it strikes: fire burns, ice hurts and slows
    /// (frozen enemies also take more bolt damage), shock hurts and jumps to the nearest enemies.
    /// </summary>
    public override void HitReaction(Rock rock)
    {
        if (_gone || rock.alreadyDichargedElement || !(rock.isElementFire || rock.isElementIce || rock.isElementShock))
            return;

        rock.alreadyDichargedElement = true;
        var damageFactor = StatsCalculator.CalculateElementalDamageFactor(_shadowMarked);
        var effectFactor = StatsCalculator.CalculateElementalEffectFactor(_shadowMarked);

        if (rock.isElementFire)
        {
            _burnTime = BurnSeconds * effectFactor;
            _burnDamagePerSecond = BurnDamagePerSecond * damageFactor;
        }
        if (rock.isElementIce)
        {
            _frozenTime = IceSeconds * effectFactor;
            TakeDamage(IceDamage * damageFactor, false);
        }
        if (rock.isElementShock)
        {
            var damage = ShockDamage * damageFactor;
            ElementalShockJumpingCharge.BeginJumping(this, damage, ShockJumpFactor, ShockRange * effectFactor);
            TakeDamage(damage, false);
        }
    }

    /// <summary>
    /// Applies a bolt's hit with the skills that act on hits: damage, critical refill, instant kill
    /// and its shockwave on non-boss enemies, knockback stun on marked ones, per-hit crystals, mark.
    /// </summary>
    public void ReportHit(Rock rock, bool pierce)
    {
        if (_gone)
            return;

        var firstHit = !_wasHit;
        _wasHit = true;
        var critical = StatsCalculator.DetermineSucess(StatsCalculator.StatCriticalChance);
        var smallFullDamage = rock.isSmallRock && StatsCalculator.DetermineSucess(StatsCalculator.StatSubRockFullDamageChance);
        var damage = StatsCalculator.CalculateHitDamage(firstHit, critical, LivesBar.Instance.ShieldsLeft() == 1,
            _shadowMarked, pierce, rock.isSmallRock, smallFullDamage, _frozenTime > 0 ? FrozenDamageModifier : 1f);

        if (critical && StatsCalculator.DetermineSucess(StatsCalculator.StatCriticalNewRockChance))
            BallBar.Instance.GiveBalls(1);
        if (_shadowMarked && StatsCalculator.DetermineSucess(StatsCalculator.StatMarkKnockBackChance))
            _stunTime = StunSeconds * StatsCalculator.StatMarkKnockBackPower;
        if (StatsCalculator.DetermineSucess(StatsCalculator.StatPerHitCrystalChance))
            WaveManager.Instance.CrystalsPending += PerHitCrystals;

        if (firstHit && !IsBoss && StatsCalculator.DetermineSucess(StatsCalculator.StatInstantKillChance))
        {
            TakeDamage(_hp, false);
            if (StatsCalculator.DetermineSucess(StatsCalculator.StatInstantKillShockwaveChance))
                WaveManager.Instance.LeftEnemies.Where(x => !x.IsBoss)
                    .Each(x => x.ReportOutsidePercentDamage(StatsCalculator.StatInstantKillShockwaveDamageFactor, false));
        }
        else
        {
            TakeDamage(damage, false);
        }

        if (StatsCalculator.DetermineSucess(StatsCalculator.StatMarkEnemyChance))
            ShadowMark();
    }

    /// <summary>
    /// Damage by a fraction of the maximum life; with noReward a kill counts for the wave only.
    /// </summary>
    public void ReportOutsidePercentDamage(float fraction, bool noReward)
    {
        TakeDamage(StatsCalculator.CalculatePercentDamage(_maxHp, fraction), noReward);
    }

    public void DoElementalShock(float damage, Enemy previous)
    {
        TakeDamage(damage, false);
    }

    public void ShadowMark()
    {
        _shadowMarked = true;
    }

    private void TakeDamage(float damage, bool noReward)
    {
        if (_gone)
            return;

        _hp -= damage;
        if (_hp <= 0)
            Die(noReward);
    }

    /// <summary>
    /// A split enemy's children are registered before the kill is counted, so the wave waits for
    /// them; an enemy leeched dry by a boss leaves none.
    /// </summary>
    private void Die(bool noReward)
    {
        _gone = true;
        if (!noReward)
            GiveKillRewards();

        var split = visuals.GetComponent<SplitSkill>();
        if (split != null && !leechedDry)
            split.OnDeath(this);

        WaveManager.Instance.NotifyKill();
        Destroy(gameObject);
    }

    /// <summary>
    /// Crystals are a tenth of the maximum life, doubled by chance and for a boss with the boss
    /// guardian, raised for a marked enemy; a marked kill may also give a shield and a bolt.
    /// </summary>
    private void GiveKillRewards()
    {
        if (!subwaveData.noScore)
            GameplayScoreManager.ScoreKill(subwaveData, pathProgress.GetTotalProgress());

        var crystals = _maxHp * CrystalsPerHP;
        if (StatsCalculator.DetermineSucess(StatsCalculator.StatDoubleCrystalChance))
            crystals *= 2;
        if (IsBoss && InventoryManager.HasOwned(UpgradeItemType.Guardian_BossDoubleRewards))
            crystals *= 2;
        if (_shadowMarked)
        {
            crystals *= StatsCalculator.StatMarkedAdditionalCrystals;
            if (StatsCalculator.DetermineSucess(StatsCalculator.StatMarkHitShieldChance))
                LivesBar.Instance.AddLife(1);
            if (StatsCalculator.DetermineSucess(StatsCalculator.StatMarkHitRockChance))
                BallBar.Instance.GiveBalls(1);
        }
        WaveManager.Instance.CrystalsPending += crystals;

        GameplayRewardsManager.IncrementProgress(GameplayRewardType.KillAnyEnemy, 1);
        if (IsBoss)
            GameplayRewardsManager.IncrementProgress(GameplayRewardType.KillBoss, 1);
        GameplayRewardsManager.IncrementProgress(GameplayRewardType.DealDamage, Mathf.RoundToInt(_maxHp));
    }

    /// <summary>
    /// Reaching the rail's end costs one shield, or 100 for a boss, and counts for the wave.
    /// </summary>
    private void Escape()
    {
        _gone = true;
        SoundsManager.Instance.PlayOneShot("LostLife");
        LivesBar.Instance.LooseLife(IsBoss ? 100 : 1);
        WaveManager.Instance.NotifyKill();
        Destroy(gameObject);
    }
}
