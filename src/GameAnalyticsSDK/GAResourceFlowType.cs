/*
 * Resource flow direction, Source (1) or Sink (2), with Undefined as zero.
 */
namespace GameAnalyticsSDK
{
	public enum GAResourceFlowType
	{
		Undefined = 0,
		Source = 1,
		Sink = 2,
	}
}
