/*
 * Handles the main menu buttons. Each scene button loads the scene name set in the inspector, and
 * options swaps the menu and options panels. The rate and join buttons open external pages only
 * when their strings are non-empty.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour {

	public GameObject menuGUI;
	public GameObject optionsGUI;
	public string playLevel;
	public string freeRideLevel;
	public string garageLevel;
	public string exitLevel;
	
	public string bundleIdentifier;
	public string socialGroupLink;
		
	public void OnBtnPlay() {
		Application.LoadLevel(playLevel);
	}
	
	public void OnBtnMore() {
		// The button does nothing when no AdsManager instance exists.
		if(AdsManager.Instance) {
			AdsManager.Instance.ShowAds(Location.MoreGames);
		}
	}

	public void OnBtnRate() {
		// The store page address is built from bundleIdentifier; an empty identifier only logs a
		// message.
		if(!bundleIdentifier.Equals(string.Empty)) {
			Application.OpenURL("https://play.google.com/store/apps/details?id=" + bundleIdentifier);
		} else {
			Debug.Log("Google Play Game Link not defined");
		}
	}
	
	public void OnBtnGarage() {
		Application.LoadLevel(garageLevel);
	}
	
	public void OnBtnExit() {
		Application.LoadLevel(exitLevel);
	}
	
	public void OnBtnFreeRide() {
		Application.LoadLevel(freeRideLevel);	
	}
	
	public void OnBtnOptions(bool active) {
		// true shows options and hides the menu; false does the reverse.
		menuGUI.SetActive(!active);
		optionsGUI.SetActive(active);
	}
	
	public void OnBtnJoin() {
		if(!socialGroupLink.Equals(string.Empty)) {
			Application.OpenURL(socialGroupLink);
		} else {
			Debug.Log("Social Group Link not defined");
		}
	}
}
