// Stand-in for the UnityAdsHelper script that ships with Unity Ads: hands on to Advertisement and
// calls the completion once the video has been shown.
using System;
using UnityEngine.Advertisements;

public static class UnityAdsHelper {

	public static bool IsReady(string zoneId) {
		return Advertisement.IsReady(zoneId);
	}

	public static void ShowAd(string zoneId, Action handleFinished) {
		if (!IsReady(zoneId)) {
			return;
		}
		Advertisement.Show(zoneId);
		if (handleFinished != null) {
			handleFinished();
		}
	}
}
