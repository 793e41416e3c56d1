/// <summary>
/// Shop categories numbered 1–3, with None as zero.
/// </summary>
public enum ShopType
{
	None = 0,
	Valuables = 1,
	Specials = 2,
	MagicItems = 3,
}
