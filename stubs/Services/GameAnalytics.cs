// Stand-in for the GameAnalytics SDK (a remote service, not part of this build): records each event and logs it.
// Its GA* enums are the game's own files; a progression status comes in as System.Enum.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameAnalyticsSDK
{
	public static class GameAnalytics
	{
		/// <summary>Every call made, in order, one line each.</summary>
		public static readonly List<string> Events = new List<string>();

		public static void Initialize() { Record("Initialize"); }

		public static void SetCustomId(string customId) { Record("SetCustomId " + customId); }

		public static void NewDesignEvent(string eventName) { Record("Design " + eventName); }

		public static void NewProgressionEvent(Enum progressionStatus, string progression01) { Record($"Progression {progressionStatus} {progression01}"); }

		public static void NewProgressionEvent(Enum progressionStatus, string progression01, int score) { Record($"Progression {progressionStatus} {progression01} {score}"); }

		static void Record(string line)
		{
			Events.Add(line);
			Debug.Log("GameAnalytics: " + line);
		}
	}
}
