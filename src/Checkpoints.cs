using UnityEngine;

public class Checkpoints : MonoBehaviour {
	
	private int checkpointsCount;
	private GameObject finish;
	private GameController gameCtrl;
	private GUIController guiCtrl;
	private int allCheckpointsCount;
	private int curCheckpointsIndex;

	// Use this for initialization
	void Start () {
		GameObject MAIN = GameObject.FindGameObjectWithTag("MAIN");
		gameCtrl = MAIN.GetComponent<GameController>();
		guiCtrl = MAIN.GetComponent<GUIController>();
	}

	/// <summary>
	/// Counts the intermediate checkpoints and hides the finish until all of them are passed; with
	/// none, the finish stays shown.
	/// Example: 3 checkpoints gives a total of 4, counting the finish.
	/// </summary>
	public void RecalcCpCount() {
		checkpointsCount = 0;
		curCheckpointsIndex = 0;
		foreach (Transform child in transform) {
			if (child.gameObject.GetComponent<Checkpoint>()) {
				if (child.gameObject.GetComponent<Checkpoint>().checkpointType == CheckpointType.Checkpoint) {
					checkpointsCount ++;
				} else if (child.gameObject.GetComponent<Checkpoint>().checkpointType == CheckpointType.FinishLine) {
					finish = child.gameObject;
					// This assumes the track has a finish line; without one, finish stays unset
					// and the last checkpoint throws.
					finish.SetActive(false);
				}
			}
		}
		if (checkpointsCount == 0) {
			finish.SetActive(true);
		}
		allCheckpointsCount = checkpointsCount + 1;
		guiCtrl.ShowCPCounter(curCheckpointsIndex + " /" + allCheckpointsCount);
	}
	
	void StartLineTriggered() {
		RecalcCpCount();
		gameCtrl.StartTimer();
	}
	
	void CheckpointTriggered() {
		// Counts down; the finish appears when the count reaches zero.
		checkpointsCount --;
		// Prefix increment, so the first checkpoint shows "1 /4".
		gameCtrl.CheckpointTriggered(++curCheckpointsIndex + " /" + allCheckpointsCount);
		if (checkpointsCount == 0) {
			finish.SetActive(true);
		}
	}
	  
	void FinishLineTriggered() {
		gameCtrl.FinishLineTriggered(++curCheckpointsIndex + " /" + allCheckpointsCount);
		// Turning the set off stops further triggers until it is turned on again.
		gameObject.SetActive(false);
	}
}
