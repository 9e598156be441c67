/*
 * Slides a panel vertically. Show(true) moves it down to the local origin, and Show(false) waits,
 * then moves it up until y reaches threshold. Each side clears the other flag, so only one
 * direction runs at a time.
 */
using UnityEngine;
using System.Collections;

public class TranslatingPanel : MonoBehaviour {

	public float translateSpeed;
	public float threshold;
	public float delayBeforeHide;
	private bool isTranslateUp;
	private bool isTranslateDown;
	private Transform myTrans;
	
	void Start () {
		myTrans = transform;
	}
	
	void Update () {
		if(isTranslateUp) {
			myTrans.Translate(0.0f, Time.deltaTime * translateSpeed, 0.0f);
			// The upward move stops on the first frame at or past threshold without snapping, so
			// it can end slightly above it.
			if(myTrans.localPosition.y >= threshold) {
				isTranslateUp = false;
			}
		}
		if(isTranslateDown) {
			myTrans.Translate(0.0f, -Time.deltaTime * translateSpeed, 0.0f);
			if(myTrans.localPosition.y <= 0.0f) {
				isTranslateDown = false;
				// Snapping to zero removes the last step's overshoot and also resets x and z.
				myTrans.localPosition = Vector3.zero;
			}
		}
	}
	
	/// <summary>
	/// Showing starts at once and cancels a pending or running hide; hiding waits delayBeforeHide
	/// seconds.
	/// </summary>
	public void Show(bool show) {
		if(show) {
			StopCoroutine("HudRaceSetInactive");
			isTranslateUp = false;
			isTranslateDown = true;
		} else {
			StartCoroutine("HudRaceSetInactive");
		}
	}
	
	private IEnumerator HudRaceSetInactive() {
		yield return new WaitForSeconds(delayBeforeHide);
		isTranslateDown = false;
		isTranslateUp = true;
	}
}
