/*
 * Drives the in-game UI for the game controller: it toggles control, HUD, pause, briefing and
 * game-over panels, writes the counter, timer and money texts, and shows timed or animated
 * messages. Awake caches the text components and the money text's starting colour.
 * controlGUICurrent records the chosen control panel; until one is chosen, the selection panel
 * stands in for it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class GUIController : MonoBehaviour {

	public GameObject controlGUICommon;
	public GameObject controlGUI1;
	public GameObject controlGUI2;
	public GameObject controlGUI3;
	public GameObject selectControl;
	public GameObject pauseGUI;
	public GameObject gameOverGUI;
	public GameObject messagesGUI;
	
	public GameObject hudGUI;
	public GameObject cpCounter;
	public GameObject timer;
	public GameObject money;
	public GameObject hudFreeRide;
	public GameObject hudRace;

	public GameObject briefing;
	public GameObject messages;
	public GameObject restartBtn;

	public GameObject floatingMessages;
	public GameObject expandingMessages;

	private Text messagesTxt;
	private Text cpCounterTxt;
	private Text moneyTxt;
	private Color moneyColor;
	private Text timerTxt;
	
	private GameObject controlGUICurrent;

	public bool isRace;

	void Awake () {
		messagesTxt = messages.GetComponent<Text>();
		cpCounterTxt = cpCounter.GetComponent<Text>();
		moneyTxt = money.GetComponent<Text>();
		moneyColor = moneyTxt.color;
		timerTxt = timer.GetComponent<Text>();
	}

	/// <summary>
	/// Each panel is set opposite to the pause panel; the race HUD is touched only during a race,
	/// so unpausing outside one never shows it.
	/// </summary>
	public void Pause (bool pause) {
		controlGUICommon.SetActive(!pause);
		if (controlGUICurrent) {
			controlGUICurrent.SetActive(!pause);
		} else {
			selectControl.SetActive(!pause);
		}
		if (isRace) {
			hudRace.SetActive(!pause);
		}
		pauseGUI.SetActive(pause);
		hudGUI.SetActive(!pause);
		messagesGUI.SetActive(!pause);
	}

	public void WinMessage(){
		StartCoroutine("WinMessageCoroutine");
	}

	/// <summary>
	/// The win, lose and reward coroutines write the same text, and each hides the panel when its
	/// own wait ends, regardless of later messages.
	/// </summary>
	IEnumerator WinMessageCoroutine(){
		messagesTxt.text = Strings.playerWin;
		messages.SetActive(true);
		yield return new WaitForSeconds(4.0f);
		messages.SetActive(false);
	}
	
	public void LoseMessage(){
		StartCoroutine("LoseMessageCoroutine");
	}
	
	public void GameOver(){
		LoseMessage();
		gameOverGUI.SetActive(true);
	}

	IEnumerator LoseMessageCoroutine(){
		messagesTxt.text = Strings.playerLose;
		messages.SetActive(true);
		yield return new WaitForSeconds(4.0f);
		messages.SetActive(false);
	}
	
	public void PlayerReward(string message) {
		messagesTxt.text = message;
		StartCoroutine("ShowAndHide");
	}
	
	IEnumerator ShowAndHide(){
		messages.SetActive(true);
		yield return new WaitForSeconds(2.5f);
		messages.SetActive(false);
	}
	
	public void ShowFloatingMessage(string msg) {
		GameObject msgObj = (GameObject)Instantiate(floatingMessages, Vector3.zero, Quaternion.identity);
		msgObj.transform.SetParent(messagesGUI.transform);
		msgObj.GetComponent<Text> ().text = msg;
	}
	
	public void ShowExpandingMessage(string msg) {
		GameObject msgObj = (GameObject)Instantiate(expandingMessages, Vector3.zero, Quaternion.identity);
		msgObj.transform.SetParent(messagesGUI.transform);
		msgObj.GetComponent<Text> ().text = msg;
	}

	public void ShowCPCounter(string message) {
		cpCounterTxt.text = message;
	}
	
	public void ShowTimer(string message) {
		timerTxt.text = message;
	}
	
	public void ShowMoney(string message){
		moneyTxt.text = message;
	}

	public void ShowMoney(string message, Color clr){
		moneyTxt.text = message;
		// Restores the text's own colour, so an overlapping call cannot keep the highlight colour.
		StopCoroutine("ChangeColor");
		StartCoroutine("ChangeColor", clr);
	}

	/// <summary>
	/// Example: calls at t=0 and t=0.5 stop the first coroutine, so the original colour returns at
	/// t=1.5 rather than at t=1.
	/// </summary>
	IEnumerator ChangeColor(Color clr) {
		moneyTxt.color = clr;
		yield return new WaitForSeconds(1);
		moneyTxt.color = moneyColor;
	}
	
	/// <summary>
	/// Types 0, 1 and 2 pick a control panel and hide the selector; -1 shows the selector without
	/// clearing or hiding the current panel; other values do nothing.
	/// </summary>
	void SetControlType(int type) {
		switch (type) {
		case 0: {
				controlGUICurrent = controlGUI1;
				controlGUICurrent.SetActive(true);
				selectControl.SetActive(false);
				break;
			}
		case 1: {
				controlGUICurrent = controlGUI2;
				controlGUICurrent.SetActive(true);
				selectControl.SetActive(false);
				break;
			}
		case 2: {
				controlGUICurrent = controlGUI3;
				controlGUICurrent.SetActive(true);
				selectControl.SetActive(false);
				break;
			}
		case -1: {
				selectControl.SetActive(true);
				break;
			}
		}
	}
	
	/// <summary>
	/// controlGUICurrent is left unchanged, so Pause(false) shows the third panel again if it was
	/// current.
	/// </summary>
	void DisableWheel() {
		controlGUI3.SetActive(false);
	}

	public void SetRaceHud(bool _isRace){
		isRace = _isRace;
		hudRace.GetComponent<TranslatingPanel>().Show(isRace);
	}

	/// <summary>
	/// Unlike Pause, this uses controlGUICurrent without a null check, so a control panel must
	/// already be chosen.
	/// </summary>
	public void ShowBrief(bool show){
		briefing.SetActive(show);
		controlGUICommon.SetActive(!show);
		controlGUICurrent.SetActive(!show);
		hudGUI.SetActive(!show);
		messagesGUI.SetActive(!show);
	}

	/// <summary>
	/// Expects a briefing child named Image with an Image component.
	/// </summary>
	public void SetBriefPic(Sprite pic){
		briefing.transform.Find("Image").GetComponent<Image>().sprite = pic;
	}
}
