/*
 * Two-value choice: do nothing as zero, or enable then play as one.
 */
namespace AnimationOrTween
{
	public enum EnableCondition
	{
		DoNothing = 0,
		EnableThenPlay = 1,
	}
}
