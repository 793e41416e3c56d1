/*
 * Progression stages Start, Complete and Fail numbered 1–3, with Undefined as zero.
 */
namespace GameAnalyticsSDK
{
	public enum GAProgressionStatus
	{
		Undefined = 0,
		Start = 1,
		Complete = 2,
		Fail = 3,
	}
}
