/*
 * Runs a race countdown drawn through GUIController each frame. SetTime stores the limit,
 * StartTimer counts down from it, SaveTime freezes it and AddTimer adds seconds. At zero the text
 * becomes Strings.timeIsOut, and "TimeIsOut" is sent to this object's components. In testMode it
 * shows the elapsed level time instead.
 */
using UnityEngine;

public class Timer : MonoBehaviour {

    public bool testMode;
	public string preface = "Time: ";
	public string timeFormat = "00.00";
	private float timeToWin;
	private float timeLeft;
	private bool isSaveTime;
	private bool startTimer;
    private bool msgSend;
	
	private GUIController guiCtrl;

	void Start () {
		guiCtrl = GetComponent<GUIController>();
	}
	
	public void SetTime(float time) {
		timeToWin = time;
	}
	
	public float GetTime() {
		return timeLeft;
	}
	
	public void SaveTime() {
		isSaveTime = true;
	}
	
	public void StartTimer() {
		startTimer = true;
		// Restarting resets the countdown, unfreezes it and allows the time-out message to be sent
		// again.
		timeLeft = timeToWin;
        isSaveTime = false;
        msgSend = false;
	}
	
	public void AddTimer(float _timeToWin) {
		timeLeft += _timeToWin;
	}
	
	void Update () {
		if(!testMode) {
			if(startTimer) {
				if(!isSaveTime) {
					timeLeft -= Time.deltaTime;
				}
				if(timeLeft > 0) {
					guiCtrl.ShowTimer(preface + timeLeft.ToString(timeFormat));
				} else {
                    guiCtrl.ShowTimer(Strings.timeIsOut);
                    // msgSend limits TimeIsOut to one send per run, even though this branch
                    // repeats every frame.
                    if (!msgSend)
                    {
                        SendMessage("TimeIsOut");
                        msgSend = true;
                    }
				}
			} else {
				// Before StartTimer the full limit is shown; 90 with the "00.00" format reads
				// "Time: 90.00".
				guiCtrl.ShowTimer(preface + timeToWin.ToString(timeFormat));
			}
        } else {
            guiCtrl.ShowTimer(preface + Time.timeSinceLevelLoad.ToString(timeFormat));
        }
	}
}
