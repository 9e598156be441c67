/*
 * Runs free ride and races in one scene. Awake activates the car selected in PlayerPrefs and
 * announces it with SetCar. A race-choice trigger freezes time and shows a briefing; StartRace or
 * CancelRace resumes. Checkpoints then report the start, progress and finish back here. Completion
 * is saved under Track plus the track number, and under AllTrack once every track is done. Pause,
 * briefing and game over freeze time with a tiny timeScale and pause audio.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameController : MonoBehaviour {

	public Track[] track;
	public Transform startPoint;
	
	public float timeToWin;
	public int rewardForCheckpoint;
	public int rewardForWin;
	
	public GameObject[] cars;

	private bool isPause;
	[HideInInspector]
	public bool timerStarted = false;

	private Transform resetPoint;
	private GameObject curCar;
	private Transform lookAtPoint;
	
	private GUIController guiCtrl;
	private Timer timer;
	private PlayerMoney money;
	
	private int curTrackIndex;
	
	private bool isRace;
	private bool isGameOver;

	private bool gameCompleted;

	private string loadingScene = "loading";
	private string menuScene = "menu";
	
	void Awake () {
		LoadCar();
		guiCtrl = GetComponent<GUIController>();
		timer = GetComponent<Timer>();
		money = GetComponent<PlayerMoney>();
	}

	void Update() {
		if(Input.GetKeyDown(KeyCode.Escape) && !isGameOver) {
			SetPause();
		}
	}
	
	/// <summary>
	/// Each call toggles pause; while paused, game time runs about a billion times slower.
	/// </summary>
	public void SetPause() {
		isPause = !isPause;
		AudioListener.pause = isPause;
		guiCtrl.Pause(isPause);
		if (isPause) {
			Time.timeScale = 0.000000001f;
		} else {
			Time.timeScale = 1.0f;
		}
	}
	
	/// <summary>
	/// The saved index must lie within cars; 0 is used when nothing is saved.
	/// </summary>
	void LoadCar() {
		int index = 0;
		if (PlayerPrefs.HasKey("SelectedCarIndex")) {
			index = PlayerPrefs.GetInt("SelectedCarIndex");
		} 
		foreach(GameObject car in cars) {
			car.SetActive(false);
		}
		curCar = cars[index];
		curCar.SetActive(true);
		curCar.transform.position = startPoint.position;
		curCar.transform.rotation = startPoint.rotation;
		SetResetPoint(startPoint);
		SendMessage("SetCar", curCar);
	}
	
	public void SetResetPoint(Transform point) {
		resetPoint = point;
	}

	/// <summary>
	/// Ignored during a race; it only loads the track's settings and freezes time, and StartRace
	/// begins the race.
	/// </summary>
	public void ChooseRaceTriggered(int num) {
		if (!isRace) {
			curTrackIndex = num;
			Time.timeScale = 0.000000001f;
			AudioListener.pause = true;
			guiCtrl.ShowBrief(true);
			Track curTrack = track[num];
			guiCtrl.SetBriefPic(curTrack.image);
			startPoint = curTrack.startPoint;
			timeToWin = curTrack.timeToWin;
			rewardForCheckpoint = curTrack.rewardForCheckpoint;
			rewardForWin = curTrack.rewardForWin;
		}
	}

	public void StartTimer(){
		isRace = true;
		ShowAnotherRaceIcons(false);
		guiCtrl.SetRaceHud(isRace);
		timerStarted = true;
		timer.StartTimer();
		guiCtrl.ShowExpandingMessage(Strings.go);
	}
	
	/// <summary>
	/// timerStarted is set by StartTimer and never cleared in this class, so after the first race
	/// every checkpoint pays.
	/// </summary>
	public void CheckpointTriggered(string msg) {
		if (timerStarted){
			money.AddMoney(rewardForCheckpoint, false);
			guiCtrl.ShowFloatingMessage("+" +rewardForCheckpoint);
			guiCtrl.ShowCPCounter(msg);
		}
	}

	/// <summary>
	/// The track is saved as complete even when the check below fails; only the win reward and
	/// message need timerStarted and a GetTime above 0.
	/// </summary>
	public void FinishLineTriggered(string msg) {
		PlayerPrefs.SetInt("Track" + curTrackIndex, 1);

		Track curTrack = track[curTrackIndex];

		curTrack.completedCheckIcon.enabled = true;
		if (!curTrack.hideAfterComplete) {
			curTrack.startPoint.gameObject.SetActive(true);
		} else {
			curTrack.startPoint.gameObject.SetActive(false);
		}

		isRace = false;
		ShowAnotherRaceIcons(true);
		guiCtrl.SetRaceHud(isRace);
		if (timerStarted && timer.GetTime() > 0.0f) {
			timer.SaveTime();
			guiCtrl.ShowCPCounter(msg);
			StartCoroutine("PlayerWin");
		}

		// Once every track is complete, all start points are shown, overriding the hiding done
		// above.
		CheckForGameComplete();
		if (gameCompleted) {
			foreach (Track t in track) {
				t.startPoint.gameObject.SetActive(true);
			}
		}

		Invoke("ShowAds", 1.0f);
	}

	void ShowAds() {
		if (AdsManager.Instance) {
			AdsManager.Instance.ShowAds(Location.MainMenu);
		}
	}

	public void AddMoney(int _money){
		money.AddMoney(_money, false);
	}

	/// <summary>
	/// Sent by the Timer when the time runs out; it reopens this track's start point and counts as
	/// a loss.
	/// </summary>
	void TimeIsOut() {
		track[curTrackIndex].startPoint.gameObject.SetActive(true);
		StartCoroutine ("PlayerLoseCoroutine");
	}
	
	/// <summary>
	/// The mission-end ad waits one second of scaled time after the reward.
	/// </summary>
	IEnumerator PlayerWin(){
		guiCtrl.WinMessage();
		money.AddMoney(rewardForWin, false);
		guiCtrl.ShowFloatingMessage("+" + rewardForWin);

		PlayerPrefs.SetInt(Application.loadedLevelName + "Complete", 1);

		yield return new WaitForSeconds(1);
		if (AdsManager.Instance) {
			AdsManager.Instance.ShowAds(Location.MissionEnd);
		}
	}

	IEnumerator PlayerLoseCoroutine() {
		isRace = false;
		ShowAnotherRaceIcons(true);
		guiCtrl.SetRaceHud(isRace);
		track[curTrackIndex].checkpoints.gameObject.SetActive(false);
		guiCtrl.LoseMessage();
		yield return new WaitForSeconds(1);
		if (AdsManager.Instance) {
			AdsManager.Instance.ShowAds(Location.MissionEnd);
		}
	}
	
	public void GameOver() {
		isGameOver = true;
		guiCtrl.GameOver();
		Time.timeScale = 0.000000001f;
		AudioListener.pause = true;
	}
	
	IEnumerator GameOverCoroutine() {
		isGameOver = true;
		yield return new WaitForSeconds(1);
		guiCtrl.GameOver();
		yield return new WaitForSeconds(2);
		Time.timeScale = 0.000000001f;
		AudioListener.pause = true;
	}
	
	/// <summary>
	/// Time and audio are restored first because timeScale would otherwise stay frozen in the next
	/// scene; the scene name is saved under playerLevel.
	/// </summary>
	public void OnBtnRestart() {
		Time.timeScale = 1.0f;
		AudioListener.pause = false;
		PlayerPrefs.SetString("playerLevel", Application.loadedLevelName);
		Application.LoadLevel(loadingScene);
	}
	
	public void OnBtnMenu() {
		Time.timeScale = 1.0f;
		AudioListener.pause = false;
		Application.LoadLevel(menuScene);
	}

	public void SetLookAtPoint(Transform point) {
		lookAtPoint = point;
	}
	
	/// <summary>
	/// Without a look-at point, the car faces along the reset point's right axis, e.g. world +X.
	/// With one, it turns toward it at its own height, so it does not tilt.
	/// </summary>
	public void ResetCar() {
		curCar.transform.position = resetPoint.position;
		if (lookAtPoint) {
			curCar.transform.LookAt(new Vector3(lookAtPoint.position.x, curCar.transform.position.y, lookAtPoint.position.z));
		} else {
			curCar.transform.rotation = Quaternion.LookRotation(resetPoint.right);
		}
	}
	
	public void ChangeCamera() {
		SendMessage("ChangeCam");
	}
	
	/// <summary>
	/// Speeds are zeroed and rotation set, but the car is not moved; startPoint came from
	/// ChooseRaceTriggered.
	/// </summary>
	public void StartRace() {
		Time.timeScale = 1.0f;
		AudioListener.pause = false;
		guiCtrl.ShowBrief(false);
		track[curTrackIndex].checkpoints.gameObject.SetActive(true);
		track[curTrackIndex].startPoint.gameObject.SetActive(false);
		timer.SetTime(timeToWin);
		curCar.GetComponent<Rigidbody>().velocity = Vector3.zero;
		curCar.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
		curCar.transform.rotation = startPoint.rotation;
		SetResetPoint(startPoint);
	}
	
	public void CancelRace() {
		Time.timeScale = 1.0f;
		AudioListener.pause = false;
		guiCtrl.ShowBrief(false);
	}

	/// <summary>
	/// With show true, completed tracks marked hideAfterComplete stay hidden; with false, all start
	/// points hide.
	/// </summary>
	void ShowAnotherRaceIcons(bool show) {
		foreach (Track t in track) {
			if (show && t.hideAfterComplete && PlayerPrefs.HasKey("Track" + t.trackNum) && PlayerPrefs.GetInt("Track" + t.trackNum) == 1) {
				continue;
			}
			t.startPoint.gameObject.SetActive(show);
		}
	}

	/// <summary>
	/// Example: with 3 tracks and Track0 to Track2 all 1, completed is 3, so AllTrack is saved and
	/// later calls skip the loop.
	/// </summary>
	void CheckForGameComplete() {
		if (PlayerPrefs.HasKey("AllTrack") && PlayerPrefs.GetInt("AllTrack") == 1) {
			gameCompleted = true;
		} else {
			int completed = 0;
			for (int i = 0; i < track.Length; i ++) {
				if (PlayerPrefs.HasKey("Track" + i) && PlayerPrefs.GetInt("Track" + i) == 1) {
					completed ++;
				}
			}
			if (completed == track.Length) {
				gameCompleted = true;
				PlayerPrefs.SetInt("AllTrack", 1);
			}
		}
	}
}
