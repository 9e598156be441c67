/*
 * Drives the menu, level select and garage scenes through scripted commands, sent messages, key
 * presses and simulated waits, then checks the loaded scene, what is shown, on-screen texts,
 * PlayerPrefs and printed ad output. Every fact starts from the menu scene and asserts exact ad
 * order, timings, prices and balances, so it fails if any of these behaviours drift.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest {

	[Fact]
	public void StartUpKeepsOneAdsManagerAndShowsAnInterstitialLater() {
		Assert.Equal("menu", Application.loadedLevelName);
		// Only the first child of AdsManager is checked here. After the scene change below, the
		// checks require AdsManager to be the single root object with exactly one child.
		Assert.Equal("Chartboost", Obj("AdsManager").transform.GetChild(0).name);
		Assert.Contains("AdColony shows a video in zone vz0001", Printed());
		// The interstitial must appear between 4.8 and 5.0 seconds of waiting, not before.
		Play("wait 4.8");
		Assert.DoesNotContain("Chartboost", Printed());
		Play("wait 0.2");
		Assert.Contains("Chartboost shows an interstitial", Printed());

		Play("set MAIN MainMenuController.playLevel start", "send MAIN OnBtnPlay");
		Assert.Equal("start", Application.loadedLevelName);
		Assert.Single(Engine.Roots(), o => o.name == "AdsManager");
		Assert.Single(Engine.Roots().Single().transform.Cast<Transform>());
	}

	[Fact]
	public void MenuAdsTakeTurnsAndQuitShowsAnAdThenQuits() {
		// The output read here is thrown away, so the exact three-line comparison below sees only
		// these three calls and not the start-up AdColony line.
		Printed();
		AdsManager.Instance.ShowAds(Location.MainMenu);
		AdsManager.Instance.ShowAds(Location.MainMenu);
		AdsManager.Instance.ShowAds(Location.MainMenu);
		// Main-menu requests alternate between Chartboost and Unity Ads: Chartboost, then Unity
		// Ads, then Chartboost again.
		Assert.Equal(new[] { "Chartboost shows an interstitial at Default", "Unity Ads shows a video", "Chartboost shows an interstitial at Default" }, Printed().Trim().Split('\n'));

		// After the More button and one Escape, a 59-second wait still leaves the menu loaded.
		Play("send MAIN OnBtnMore", "key Escape", "wait 59");
		Assert.Equal("menu", Application.loadedLevelName);
		// With 1.1 seconds more waited, a second Escape loads the ads scene, which plays a Unity
		// Ads video.
		Play("wait 1.1", "key Escape");
		Assert.Equal("ads", Application.loadedLevelName);
		Assert.Contains("Unity Ads shows a video", Printed());
		Play("wait 4.8");
		Assert.False(Engine.QuitRequested);
		// The test reads a false result from this wait as the game having quit, after a Quit
		// request was still absent at 4.8 seconds.
		Assert.False(Commands.Execute("wait 0.3"));
	}

	[Fact]
	public void LoadingWaitsFiveSecondsOrLoadsOnceTheInterstitialCloses() {
		// With adsInPreview false, the loading scene holds for at least 4.8 seconds and has moved
		// on to the menu by 5.1.
		Play("set AdsManager AdsManager.adsInPreview false", "set MAIN MainMenuController.playLevel loading", "send MAIN OnBtnPlay", "wait 4.8");
		Assert.Equal("loading", Application.loadedLevelName);
		Play("wait 0.3");
		Assert.Equal("menu", Application.loadedLevelName);

		// With adsInPreview true, loading goes straight to the scene saved under "playerLevel",
		// here "garage".
		PlayerPrefs.SetString("playerLevel", "garage");
		Play("set AdsManager AdsManager.adsInPreview true", "set MAIN MainMenuController.playLevel loading", "send MAIN OnBtnPlay");
		Assert.Equal("garage", Application.loadedLevelName);
	}

	[Fact]
	public void MainMenuButtonsLoadTheirScenesAndOpenLinks() {
		Play("send MAIN OnBtnOptions true");
		Assert.True(Shown("OptionsGUI") && !Shown("MenuGUI"));
		Play("send MAIN OnBtnOptions false", "send MAIN OnBtnRate", "send MAIN OnBtnJoin", "send Banner OnMouseDown");
		Assert.True(Shown("MenuGUI") && !Shown("OptionsGUI"));
		Assert.Equal("Opening URL https://play.google.com/store/apps/details?id=com.example.cargame", Printed().Split('\n').First(l => l.StartsWith("Opening")));
		// Empty link fields make Rate and Join print a "not defined" message for each link.
		Play("set MAIN MainMenuController.bundleIdentifier \"\"", "set MAIN MainMenuController.socialGroupLink \"\"", "send MAIN OnBtnRate", "send MAIN OnBtnJoin");
		string printed = Printed();
		Assert.Contains("Google Play Game Link not defined", printed);
		Assert.Contains("Social Group Link not defined", printed);

		Play("send MAIN OnBtnPlay");
		Assert.Equal("levels", Application.loadedLevelName);
		Play("key Escape", "send MAIN OnBtnGarage");
		Assert.Equal("garage", Application.loadedLevelName);
		Play("send MAIN OnBtnExit", "send MAIN OnBtnFreeRide");
		Assert.Equal("freeride", Application.loadedLevelName);
		Play("send MAIN OnBtnMenu", "send MAIN OnBtnExit");
		Assert.Equal("ads", Application.loadedLevelName);
		// The ads scene has no MAIN object, so the Play message is reported instead of delivered.
		Play("send MAIN OnBtnPlay");
		Assert.Contains("no active object MAIN", Printed());

		Application.LoadLevel("nowhere");
		ExpectError("Level 'nowhere' couldn't be loaded because it has not been added to the build settings.");
	}

	[Fact]
	public void ALevelStaysLockedUntilTheOneBeforeIsWonAndAPressedOneSlidesInAndLoads() {
		Play("send MAIN OnBtnPlay");
		// Level2 starts with its Lock child active and its button disabled, because level1 has not
		// been won.
		Assert.True(Obj("Level2").transform.Find("Lock").gameObject.activeSelf && !Obj("Level2").GetComponent<Button>().interactable);
		Play("send Level2 OnBtnLevel");
		Assert.True(Shown("Level1"));

		Play("send Level1 OnBtnLevel", "wait 1.4");
		Assert.False(Shown("Level2") || Shown("LoadingLbl"));
		// After 1.4 seconds the pressed level has slid to an x between -20 and -1, and the other
		// levels are hidden.
		Assert.InRange(Obj("Level1").transform.localPosition.x, -20, -1);
		Play("wait 0.2");
		Assert.Equal("level1", Application.loadedLevelName);

		PlayerPrefs.SetInt("level1Complete", 1);
		// Setting "level1Complete" to 1 unlocks Level2, and pressing it loads level2 within 1.5
		// seconds.
		Play("send MAIN OnBtnMenu", "send MAIN OnBtnPlay", "send Level2 OnBtnLevel", "wait 1.5");
		Assert.Equal("level2", Application.loadedLevelName);
	}

	[Fact]
	public void GarageBrowsingWrapsAndShowsLockPriceOrSelect() {
		Printed();
		Play("send MAIN OnBtnGarage");
		Assert.Contains("Chartboost shows an interstitial", Printed());
		Assert.True(Shown("Car0") && Shown("SelectLbl") && !Shown("SelectBtn") && !Shown("LockIcon"));
		// Prev from Car0 wraps to Car2, which is locked and priced 3000. Two Next presses then
		// reach Car1 at 1000.
		Play("send MAIN OnBtnPrev");
		Assert.True(Shown("Car2") && !Shown("Car0") && Shown("LockIcon") && Shown("BuyBtn") && !Shown("SelectBtn"));
		Assert.Equal("price : 3000", TextOf("PriceLbl"));
		Play("send MAIN OnBtnNext", "send MAIN OnBtnNext");
		Assert.Equal("price : 1000", TextOf("PriceLbl"));
		Play("send MAIN OnBtnPrev", "send MAIN OnBtnSelect");
		Assert.True(Shown("Car0") && Shown("SelectLbl") && PlayerPrefs.HasKey("SelectedCarIndex"));
		Play("key Escape");
		Assert.Equal("menu", Application.loadedLevelName);
	}

	[Fact]
	public void BuyingTakesTheCoinsAndUnlocksTheCarForGood() {
		// Car1 costs 1000 and the balance starts at 0, so Buy shows the no-money dialog.
		Play("send MAIN OnBtnGarage", "send MAIN OnBtnNext", "send MAIN OnBtnBuy");
		Assert.True(Shown("DialogNoMoney") && !Shown("DialogBuying"));
		Play("send MAIN OnBtnShowRewardedVideo", "send MAIN OnBtnBuy");
		Assert.True(Shown("DialogBuying"));
		// One rewarded video pays exactly 1000, so buying Car1 leaves 0.
		Play("send MAIN PlayerBuyCar");
		Assert.Equal("0", TextOf("MoneyTxt"));
		Assert.True(Shown("SelectBtn") && !Shown("LockIcon"));

		// The unlock outlives leaving the garage: Car1 shows Select rather than Buy when the
		// garage is entered again.
		Play("send MAIN OnBtnExit", "send MAIN OnBtnGarage", "send MAIN OnBtnNext");
		Assert.True(Shown("SelectBtn") && !Shown("BuyBtn"));
	}

	[Fact]
	public void FreeCoinsComeFromARewardedVideoOrTheNoVideoDialogShows() {
		Play("send MAIN OnBtnGarage", "send MAIN OnBtnFreeCoins");
		Assert.True(Shown("DialogFreeCoins"));
		// With the Unity Ads zone emptied, the second reward comes from AdColony zone vz0002,
		// bringing the balance to 2000.
		Play("send MAIN OnBtnShowRewardedVideo", "set AdsManager AdsManager.unityadsZoneV4VC \"\"", "send MAIN OnBtnShowRewardedVideo");
		Assert.Equal("2000", TextOf("MoneyTxt"));
		Assert.Contains("AdColony shows a rewarded video in zone vz0002", Printed());
		Assert.False(Shown("DialogNoVideo"));
		// With both reward zones empty, the no-video dialog shows and no coins are added.
		Play("set AdsManager AdsManager.adcolonyZoneV4VC \"\"", "send MAIN OnBtnShowRewardedVideo");
		Assert.True(Shown("DialogNoVideo"));
		Assert.Equal("2000", TextOf("MoneyTxt"));
	}

	[Fact]
	public void TheBalanceIsKeptWithItsHashAndATamperedOneComesBackAsZero() {
		Play("send MAIN OnBtnGarage", "send MAIN OnBtnShowRewardedVideo");
		Text money = Obj("MoneyTxt").GetComponent<Text>();
		// A new reward flashes the balance half-transparent red, and it turns white again after a
		// second.
		Assert.Equal(new Color(1, 0, 0, 0.5f), money.color);
		Play("wait 1");
		Assert.Equal(Color.white, money.color);
		Play("send MAIN OnBtnExit", "send MAIN OnBtnGarage");
		Assert.Equal("1000", TextOf("MoneyTxt"));

		// Writing the "money" key directly makes the garage show 0 and resets the stored value to
		// 0.
		PlayerPrefs.SetInt("money", 90000);
		Play("send MAIN OnBtnExit", "send MAIN OnBtnGarage");
		Assert.Equal("0", TextOf("MoneyTxt"));
		Assert.Equal(0, PlayerPrefs.GetInt("money"));
	}
}
