/*
 * Pauses a traffic object and hides its first child while the player is farther away than
 * maxRange. Once the player is back in range, it resumes the object and shows the child.
 * mrIsEnabled makes each switch happen once per crossing rather than every frame.
 */
using UnityEngine;

public class TrafficMove : MonoBehaviour {

	public float maxRange;
	private float distance;
	
	private Transform player;
	private Transform myTrans;
	
	private bool mrIsEnabled = true;

	void Start () {
		player = GameObject.FindGameObjectWithTag("Player").transform;
		myTrans = transform;
	}

	void Update () {
		// Squared lengths avoid a square root; a maxRange of 50 compares against 2500.
		if((player.position - myTrans.position).sqrMagnitude < maxRange * maxRange) {
			if(!mrIsEnabled) {
				SendMessage("Resume");
				myTrans.GetChild(0).gameObject.SetActive(true);
				mrIsEnabled = true;
			}			
		} else {
			if(mrIsEnabled) {
				SendMessage("Pause", 600.0f);
				myTrans.GetChild(0).gameObject.SetActive(false);
				mrIsEnabled = false;
			}
		}
	}
}
