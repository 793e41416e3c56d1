/// <summary>
/// Kinds of unlockable content numbered 0–7, ending with three numbered one-time gifts.
/// </summary>
public enum ContentUnlockType
{
	Skills = 0,
	Wheel = 1,
	Guardians = 2,
	Boltsmith = 3,
	Untutor = 4,
	OneTimeGift1 = 5,
	OneTimeGift2 = 6,
	OneTimeGift3 = 7,
}
