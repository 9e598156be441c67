/*
 * Keeps the control scheme saved under "ControlType" as 0, 1 or 2, matching the g-sensor, arrows
 * and wheel toggles. Awake turns on the matching toggle, and OnSelectControls saves new choices.
 * The OK button sends the choice to the object tagged "MAIN" through SetControlType.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleControls : MonoBehaviour {

	public GameObject toggleGSensor;
	public GameObject toggleArrows;
	public GameObject toggleWheel;
	private int controlType;
	private bool isInit;
	
	void Awake() {
		if(PlayerPrefs.HasKey("ControlType")) {
			controlType = PlayerPrefs.GetInt("ControlType");
		} 
		
		// Out-of-range saved values fall back to 0.
		if(controlType > 2 || controlType < 0) {
			controlType = 0;
		}
		
		switch(controlType) {
		case 0: toggleGSensor.GetComponent<Toggle>().isOn = true; break;
		case 1: toggleArrows.GetComponent<Toggle>().isOn = true; break;
		case 2: toggleWheel.GetComponent<Toggle>().isOn = true; break;
		}
		
		// isInit is set only after the toggle is switched on, so any OnSelectControls raised
		// during Awake is ignored and does not overwrite the saved value.
		isInit = true;
	}
	
	public void OnSelectControls(int type) {
		if(isInit) {
			if(type > 2 || type < 0) {
				type = 0;
			}
			PlayerPrefs.SetInt("ControlType", type);
			controlType = type;
		}		
	}
	
	public void OnBtnOkSelectedControls() {
		GameObject main = GameObject.FindGameObjectWithTag("MAIN");
		main.SendMessage("SetControlType", controlType, SendMessageOptions.DontRequireReceiver);
	}
}
