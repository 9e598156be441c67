/*
 * Plays the level-select transition. When a Level button reports a press, all other "LevelButton"
 * objects are hidden and the pressed one slides to the local origin at speed units per second. On
 * arrival the loading label replaces the select label and the button's levelName scene loads.
 */
using UnityEngine;

public class SelectLevelController : MonoBehaviour {
	
	public float speed = 100.0f;
	public GameObject loadingLbl;
	public GameObject selectLevelLbl;
	private GameObject[] buttons;
	private Vector3 start;
	private Vector3 end = Vector3.zero;
	private bool isMoving;
	private float startTime;
	private float journeyLength;
	private GameObject pressedButton;

	void Start () {		
		buttons = GameObject.FindGameObjectsWithTag("LevelButton");
	}
	
	void Update () {
		if(isMoving) {
			float distCovered = (Time.time - startTime) * speed;
        	// This is the fraction of the path covered: a path of 200 units at speed 100 reaches 1
        	// after two seconds. Lerp clamps beyond 1, so the position lands exactly on end.
        	float fracJourney = distCovered / journeyLength;
        	pressedButton.transform.localPosition = Vector3.Lerp(start, end, fracJourney);
			if(pressedButton.transform.localPosition == end) {
				isMoving = false;
				loadingLbl.SetActive(true);
				selectLevelLbl.SetActive(false);
				Application.LoadLevel(pressedButton.GetComponent<Level>().levelName);
			}
		}
	}
	
	/// <summary>
	/// This is reached by SendMessage from Level.OnBtnLevel.
	/// </summary>
	private void OnBtnLevelPressed(GameObject _pressedButton) {
		pressedButton = _pressedButton;
		foreach(GameObject button in buttons) {
			if(pressedButton != button) {
				button.SetActive(false);
			}
		}
		
		start = pressedButton.transform.localPosition;
		startTime = Time.time;
		journeyLength = Vector3.Distance(start, end);
		isMoving = true;
	}
}
