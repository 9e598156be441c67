/*
 * Gives a traffic car a random body colour on enable and pauses its parent while the player
 * touches it. Leaving contact starts a one-second wait, after which the parent resumes unless
 * contact has happened again.
 */
using UnityEngine;
using System.Collections;

public class TrafficAuto : MonoBehaviour {

	private bool wrecked;
	
	void OnEnable() {
		// The Vector4 converts to Color, and alpha stays 1.
		Color randomCarColor = new Vector4(Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), Random.Range(0.0f, 1.0f), 1.0f);
		renderer.material.SetColor("_CarColor", randomCarColor);
	}

	void OnCollisionEnter (Collision other) {
		if(other.gameObject.tag == "Player") {
			wrecked = true;
			// The parent needs receivers for Pause and Resume, because SendMessage without options
			// requires one.
			transform.parent.SendMessage("Pause" ,600.0f);
		}
	}
	
	void OnCollisionExit(Collision other) {
		if(other.gameObject.tag == "Player") {
			wrecked = false;
			StartCoroutine("Move");
		}
	}
	
	void OnCollisionStay(Collision other) {
		if(other.gameObject.tag == "Player") {
			wrecked = true;
		}	
	}
	
  	IEnumerator Move() {
      yield return new WaitForSeconds(1.0f);
    	// OnCollisionStay sets wrecked again while contact lasts, so a renewed hit within that
    	// second cancels the resume.
    	if(!wrecked) {
			transform.parent.SendMessage("Resume");
		}
  	}
}
