/// <summary>
/// Two level kinds: Chest as zero or Playable as one.
/// </summary>
public enum LevelType
{
	Chest = 0,
	Playable = 1,
}
