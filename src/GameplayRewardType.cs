/// <summary>
/// Ten gameplay reward kinds numbered 0–9, from KillAnyEnemy through DealDamage.
/// </summary>
public enum GameplayRewardType
{
	KillAnyEnemy = 0,
	KillBoss = 1,
	UnlockWorld = 2,
	SpinWheel = 3,
	ImproveSkills = 4,
	UseElemental = 5,
	EarnRubies = 6,
	EarnCrystals = 7,
	HireGuardianSpirit = 8,
	DealDamage = 9,
}
