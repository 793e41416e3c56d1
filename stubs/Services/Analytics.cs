// Stand-in for Unity Analytics (a remote service, not part of this build): logs each event.
namespace UnityEngine.Analytics
{
	public enum AnalyticsResult { Ok }

	public enum AdvertisingNetwork { UnityAds }

	public static class Analytics
	{
		public static AnalyticsResult SetUserId(string userId) { return Record("SetUserId " + userId); }

		internal static AnalyticsResult Record(string line)
		{
			Debug.Log("Analytics: " + line);
			// Every call gives Ok in this stub and only writes a log line, whereas Unity Analytics
			// sends the event to its service and can report a failing result.
			return AnalyticsResult.Ok;
		}
	}

	public static class AnalyticsEvent
	{
		public static AnalyticsResult AdOffer(bool rewarded, AdvertisingNetwork network, string placementId) { return Record("AdOffer", rewarded, network, placementId); }
		public static AnalyticsResult AdStart(bool rewarded, AdvertisingNetwork network, string placementId) { return Record("AdStart", rewarded, network, placementId); }
		public static AnalyticsResult AdComplete(bool rewarded, AdvertisingNetwork network, string placementId) { return Record("AdComplete", rewarded, network, placementId); }
		public static AnalyticsResult AdSkip(bool rewarded, AdvertisingNetwork network, string placementId) { return Record("AdSkip", rewarded, network, placementId); }

		static AnalyticsResult Record(string name, bool rewarded, AdvertisingNetwork network, string placementId)
		{
			return Analytics.Record($"{name} {placementId} {network}{(rewarded ? " rewarded" : "")}");
		}
	}
}
