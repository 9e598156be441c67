/*
 * On Start, asks the ad manager, when one exists, for this location's ads.
 */
using UnityEngine;

public class AdsRunAtStart : MonoBehaviour {

	public Location loc;

	void Start () {
		if (AdsManager.Instance) {
			AdsManager.Instance.ShowAds(loc);
		}
	}
}
