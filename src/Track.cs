/*
 * Sets up a track marker from saved progress. Checkpoints start hidden, and completedCheckIcon
 * shows when "Track{trackNum}" is 1. With hideAfterComplete, a completed track's startPoint is
 * hidden unless "AllTrack" is 1.
 */
using UnityEngine;

public class Track : MonoBehaviour {

	public int trackNum;
	public Sprite image;
	public Transform startPoint;
	public float timeToWin;
	public int rewardForCheckpoint;
	public int rewardForWin;
	public Transform checkpoints;
	public SpriteRenderer completedCheckIcon;
	public bool hideAfterComplete;
	
	private bool gameCompleted;

	void Start () {
		if(PlayerPrefs.HasKey("AllTrack")) {
			if(PlayerPrefs.GetInt("AllTrack") == 1) {
				gameCompleted = true;
			}
		}
		
		if(checkpoints) {
			checkpoints.gameObject.SetActive(false);
		}
		
		if(completedCheckIcon) {
			if(PlayerPrefs.HasKey("Track" + trackNum) && PlayerPrefs.GetInt("Track" + trackNum) == 1) {
				completedCheckIcon.enabled = true;
				// Once "AllTrack" is 1, start points of completed tracks stay visible.
				if(hideAfterComplete && !gameCompleted) {
					startPoint.gameObject.SetActive(false);						
				}
			} else {
				completedCheckIcon.enabled = false;
			}
		}
	}

	void Update () {
	
	}
}
