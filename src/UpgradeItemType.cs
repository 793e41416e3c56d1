/// <summary>
/// Fifteen upgrade kinds numbered 0–14: three Superior items followed by twelve items carrying the
/// Guardian_ prefix.
/// </summary>
public enum UpgradeItemType
{
	SuperiorWealth = 0,
	SuperiorSupply = 1,
	SuperiorRewardWheel = 2,
	Guardian_Laser = 3,
	Guardian_ShieldDodgeChance = 4,
	Guardian_BoltDamageIncrease = 5,
	Guardian_BoltInsurance = 6,
	Guardian_HealerInverseChance = 7,
	Guardian_SlowMo = 8,
	Guardian_UntutorFee = 9,
	Guardian_Bank = 10,
	Guardian_BossDoubleRewards = 11,
	Guardian_Minefield = 12,
	Guardian_TreeBuster = 13,
	Guardian_George = 14,
}
