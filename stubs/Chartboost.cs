// Stand-in for the Chartboost SDK (ChartboostSDK), which can't be had here: the Chartboost object
// of the prefab sets it up; an interstitial prints a line, then is displayed and closed.
using System;
using UnityEngine;

namespace ChartboostSDK {

	public class CBLocation {
		readonly string name;

		CBLocation(string name) {
			this.name = name;
		}

		public static readonly CBLocation Default = new CBLocation("Default");

		public override string ToString() {
			return name;
		}
	}

	public class Chartboost : MonoBehaviour {
		static Chartboost instance;

		public static event Action<CBLocation> didDisplayInterstitial;
		public static event Action<CBLocation> didCloseInterstitial;

		void Awake() {
			if (!instance) {
				instance = this;
			}
		}

		public static void showInterstitial(CBLocation location) {
			if (!instance) {
				return;
			}
			Console.WriteLine("Chartboost shows an interstitial at " + location);
			if (didDisplayInterstitial != null) {
				didDisplayInterstitial(location);
			}
			if (didCloseInterstitial != null) {
				didCloseInterstitial(location);
			}
		}

		public static void showMoreApps(CBLocation location) {
			if (instance) {
				Console.WriteLine("Chartboost shows more apps at " + location);
			}
		}

		internal static void Reset() {
			instance = null;
			didDisplayInterstitial = null;
			didCloseInterstitial = null;
		}
	}
}
