// Stand-in for the AdColony SDK, which can't be had here: a zone is ready once configured with a
// non-empty app id and that zone; a rewarded video reports success to OnV4VCResult.
using System;

public static class AdColony {
	public delegate void V4VCResultDelegate(bool success, string name, int amount);

	public static V4VCResultDelegate OnV4VCResult;
	static string[] zones = new string[0];

	public static void Configure(string appVersion, string appId, params string[] zoneIds) {
		zones = string.IsNullOrEmpty(appId) ? new string[0] : zoneIds;
	}

	public static bool IsVideoAvailable(string zoneId) {
		return !string.IsNullOrEmpty(zoneId) && Array.IndexOf(zones, zoneId) >= 0;
	}

	public static bool IsV4VCAvailable(string zoneId) {
		return IsVideoAvailable(zoneId);
	}

	public static void ShowVideoAd(string zoneId) {
		if (IsVideoAvailable(zoneId)) {
			Console.WriteLine("AdColony shows a video in zone " + zoneId);
		}
	}

	/// <summary>
	/// The offer is taken at once; the reward is one unit of the zone.
	/// </summary>
	public static void OfferV4VC(bool showPopup, string zoneId) {
		if (!IsV4VCAvailable(zoneId)) {
			return;
		}
		Console.WriteLine("AdColony shows a rewarded video in zone " + zoneId);
		if (OnV4VCResult != null) {
			OnV4VCResult(true, zoneId, 1);
		}
	}

	internal static void Reset() {
		zones = new string[0];
		OnV4VCResult = null;
	}
}
