using UnityEngine;
using System.Collections;
using System;

/// <summary>
/// Persistent ad singleton; survives scene loads and is reached through Instance, so scenes can
/// call it without holding a reference.
/// </summary>
public class AdsManager : MonoBehaviour {

	public string unityadsGameId;
	public string bundleVersion;
	public string adcolonyAppId;
	public string adcolonyZone;
	public string adcolonyZoneV4VC;
	public string unityadsZoneV4VC;

	public bool adsInMainMenu;
	public bool adsInGarage;
	public bool adsInPreview;
	public bool adsAtPause;
	public bool adsAtMissionEnd;
	public bool adsAtQuit;
	
	[NonSerialized]
	public bool isMoreGames;
	public bool autoLoadNextScene;
	public string levelName;

	public GameObject chartboostPrefab;

	private bool adcolonyOneShot = false;
	
	private bool isVideoAds = false;
	
	public static AdsManager Instance { get; private set; }

	// Use this for initialization
	void Awake () {
		// The Chartboost child is created before the duplicate check, so a second copy also spawns
		// one and then destroys it along with itself.
		GameObject cb = (GameObject)Instantiate(chartboostPrefab, Vector3.zero, Quaternion.identity);
		cb.transform.parent = transform;
		cb.name = "Chartboost";
		// A second AdsManager from a reloaded scene removes itself at once, keeping the first
		// instance and its SDK setup.
		if (Instance) {
			DestroyImmediate(gameObject);
		} else {
			DontDestroyOnLoad(gameObject);
			Instance = this;
		}
	}
	
	void OnEnable () {
		ChartboostSDK.Chartboost.didCloseInterstitial += didCloseInterstitial;
		ChartboostSDK.Chartboost.didDisplayInterstitial += didDisplayInterstitial;
	}
	
	void OnDisable () {
		ChartboostSDK.Chartboost.didCloseInterstitial -= didCloseInterstitial;
		ChartboostSDK.Chartboost.didDisplayInterstitial -= didDisplayInterstitial;
	}

	// Use this for initialization
	void Start () {
		// Assigned, not added, so this replaces any other AdColony reward handler.
		AdColony.OnV4VCResult = OnV4VCResult;

		// Each ad network is set up only when its id is filled in the inspector; a blank id skips
		// that network.
		if(unityadsGameId != null && !unityadsGameId.Equals(string.Empty)) {
			UnityEngine.Advertisements.Advertisement.Initialize(unityadsGameId, false);
		}
		
		if(adcolonyAppId != null && !adcolonyAppId.Equals(string.Empty)) {
			AdColony.Configure(bundleVersion, adcolonyAppId, new string[] { adcolonyZone, adcolonyZoneV4VC });
		}

		// Lets a bootstrap scene hold this object and then move straight on to the real first
		// scene.
		if (autoLoadNextScene) {
			Application.LoadLevel(levelName);
		}
		StartCoroutine("AdsAfterInit");
	}

	/// <summary>
	/// Waits 5 seconds so the ad SDKs have time to initialise before the first interstitial.
	/// </summary>
	IEnumerator AdsAfterInit() {
		yield return new WaitForSeconds(5.0f);

		ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
	}

	public void ShowAds(Location loc) {
		switch (loc) {
		case Location.MainMenu: 
			if (adsInMainMenu) {
				// The AdColony video plays at most once per app run; after that, main menu ads
				// take turns between Unity Ads video and Chartboost.
				if (!adcolonyOneShot && AdColony.IsVideoAvailable(adcolonyZone)) {
					AdColony.ShowVideoAd(adcolonyZone);
					adcolonyOneShot = true;
				} else {
					if (isVideoAds) {
						if (UnityEngine.Advertisements.Advertisement.IsReady()) {
							UnityEngine.Advertisements.Advertisement.Show(); 
						} else {
							ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
						}
					} else {
						ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
					}
					// The turn flips even when Unity Ads is not ready and Chartboost is shown in
					// its place.
					isVideoAds = !isVideoAds;
				}
			}
			break;
		case Location.Garage: 
			if (adsInGarage) {
				ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
			}
			break;
		case Location.Preview: 
			if (adsInPreview) {
				ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
			}
			break;
		case Location.Pause: 
			if (adsAtPause) {
				ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
			}
			break;
		case Location.MissionEnd: 
			if (adsAtMissionEnd) {
				ChartboostSDK.Chartboost.showInterstitial(ChartboostSDK.CBLocation.Default);
			}
			break;
		case Location.Quit: 
			if (adsAtQuit) {
				if(UnityEngine.Advertisements.Advertisement.IsReady()) {
					UnityEngine.Advertisements.Advertisement.Show(); 
				} else if (AdColony.IsVideoAvailable(adcolonyZone)) {
					AdColony.ShowVideoAd(adcolonyZone);
				}
				// The app quits 5 seconds later whether or not an ad was shown.
				Invoke("ExitFromApp", 5.0f);
			}
			break;
		case Location.MoreGames: 
			// Raised for 60 seconds from the latest request so the Escape handler does not leave
			// the scene while the more-apps screen is open.
			isMoreGames = true;
			if (AdColony.IsVideoAvailable(adcolonyZone)) {
				AdColony.ShowVideoAd(adcolonyZone);
			} else if (UnityEngine.Advertisements.Advertisement.IsReady()) {
				UnityEngine.Advertisements.Advertisement.Show();
			}
			ChartboostSDK.Chartboost.showMoreApps(ChartboostSDK.CBLocation.Default);
			StopCoroutine("DisableMoreGames");
			StartCoroutine("DisableMoreGames");
			break;
		}
	}

	IEnumerator DisableMoreGames() {
		yield return new WaitForSeconds(60.0f);
		isMoreGames = false;
	}
	
	/// <summary>
	/// Returns true only when a rewarded video was started; the coins come later through a
	/// callback, not from this return value.
	/// </summary>
	public bool ShowAdsReward() {
		bool canShow;
		if (UnityAdsHelper.IsReady(unityadsZoneV4VC)) {
			canShow = true; 
			UnityAdsHelper.ShowAd(unityadsZoneV4VC, RewardUser);
		} else if (AdColony.IsV4VCAvailable(adcolonyZoneV4VC)) {
			canShow = true;
			AdColony.OfferV4VC(true, adcolonyZoneV4VC);
		} else {
			canShow = false;
		}

		return canShow;
	}
	
	void RewardUser() {
		// The reward goes to whatever object is tagged MAIN; it needs a FreeCoinsReward method.
		GameObject.FindGameObjectWithTag("MAIN").SendMessage("FreeCoinsReward");
	}
	
	void OnV4VCResult(bool success, string name, int amount) {
		// success is a bool representing if the event is valid, reguardless of if your having
		// it called multiple times.
		// name is the name of the item in your virtual store
		// amount is the amount you should give the user. 
		// Note you should put all your currency granting code here
		// Also note that not all V4VCResult are called with success = true!
		// This is the way AdColony prevents multiple grants from occuring
		// It is important that you do not call AdColony.DisplayV4VC() 
		// or AdColony.OfferV4VC() when success is false
		
		if(success) {
			// Grant your user the amount of currency that is values in amount
			// Also remember not to do any calls to AdColony.DisplayV4VC() or 
			// AdColony.OfferV4VC(), when success is false, because they will 
			// fail
			GameObject.FindGameObjectWithTag("MAIN").SendMessage("FreeCoinsReward");
		}
	}
	
	/// <summary>
	/// Tells the preview scene the interstitial has closed; in scenes without that controller
	/// nothing happens.
	/// </summary>
	void didCloseInterstitial(ChartboostSDK.CBLocation location) {
		GameObject ps = null;
		try {
			ps = GameObject.Find ("PreviewSceneController");
		} catch {}
		if (ps) {
			ps.SendMessage ("WaitAds", false);
		}
	}
	
	void didDisplayInterstitial(ChartboostSDK.CBLocation location) {
		GameObject ps = null;
		try {
			ps = GameObject.Find ("PreviewSceneController");
		} catch {}
		if (ps) {
			ps.SendMessage ("WaitAds", true);
		}
	}
	
	void ExitFromApp() {
		Application.Quit();
	}
}
