// Stand-in for the Unity Ads SDK (UnityEngine.Advertisements), which can't be had here: ready once
// initialised with a non-empty game id; showing an ad prints a line.
using System;

namespace UnityEngine.Advertisements {

	public static class Advertisement {
		static string gameId;

		public static void Initialize(string appId, bool testMode) {
			gameId = appId;
		}

		public static bool IsReady() {
			return !string.IsNullOrEmpty(gameId);
		}

		public static bool IsReady(string zoneId) {
			return IsReady() && !string.IsNullOrEmpty(zoneId);
		}

		public static void Show(string zoneId = null) {
			if (zoneId == null ? IsReady() : IsReady(zoneId)) {
				Console.WriteLine("Unity Ads shows a video" + (zoneId == null ? string.Empty : " in zone " + zoneId));
			}
		}

		internal static void Reset() {
			gameId = null;
		}
	}
}
