// Stand-in for Unity Ads (a remote service, not part of this build): supported, ready once initialized,
// and every ad shown is watched to its end.
using System;

namespace UnityEngine.Advertisements
{
	public enum ShowResult { Finished }

	public class ShowOptions
	{
		public Action<ShowResult> resultCallback { get; set; }
	}

	public static class Advertisement
	{
		static bool initialized;

		public static bool isSupported { get { return true; } }

		public static void Initialize(string gameId) { initialized = true; }

		public static bool IsReady(string placementId) { return initialized; }

		/// <summary>Reports Finished to the callback at once.</summary>
		public static void Show(string placementId, ShowOptions showOptions) { showOptions.resultCallback(ShowResult.Finished); }
	}
}
