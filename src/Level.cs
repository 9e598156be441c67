/*
 * Sets up a level button. A locked level opens once PlayerPrefs holds 1 under openingLevelName +
 * "Complete", and the button's "Lock" child and interactivity follow the result. Pressing the
 * button hands it to the object tagged "MAIN" through OnBtnLevelPressed.
 */
using UnityEngine;
using UnityEngine.UI;

public class Level : MonoBehaviour {

	public string levelName;
	
	public bool isLocked;
	public string openingLevelName;

	void Start () {
		if(isLocked) {
			int openingLevelComplete = 0;
        	if(PlayerPrefs.HasKey(openingLevelName + "Complete")) {
            	openingLevelComplete = PlayerPrefs.GetInt(openingLevelName + "Complete");
        	}

        	if(openingLevelComplete == 1) {
			
				isLocked = false;
			} else {
            	isLocked = true;
            }
               
		}

		foreach(Transform childTransform in transform) {
			if(childTransform.gameObject.name == "Lock") {
				childTransform.gameObject.SetActive(isLocked);
			}
		}

		GetComponent<Button>().interactable = !isLocked;
	}

	public void OnBtnLevel() {
		// The tagged object must exist; SelectLevelController has the matching OnBtnLevelPressed.
		GameObject.FindGameObjectWithTag("MAIN").SendMessage("OnBtnLevelPressed", gameObject);
	}
}
