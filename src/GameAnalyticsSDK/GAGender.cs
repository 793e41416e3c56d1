/*
 * Gender values where zero is Undefined; male and female are lowercase members.
 */
namespace GameAnalyticsSDK
{
	public enum GAGender
	{
		Undefined = 0,
		male = 1,
		female = 2,
	}
}
