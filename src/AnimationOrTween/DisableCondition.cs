/*
 * DisableAfterForward is +1 and DisableAfterReverse is -1, matching Direction's signs, while zero
 * means do not disable.
 */
namespace AnimationOrTween
{
	public enum DisableCondition
	{
		DoNotDisable = 0,
		DisableAfterForward = 1,
		DisableAfterReverse = -1,
	}
}
