/*
 * Escape loads the named scene unless the ad manager's more-games flag is raised.
 */
using UnityEngine;

public class ExitByEscBtn : MonoBehaviour {

	public string levelName = "ads";

	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			if (AdsManager.Instance.isMoreGames) {
				return;
			}
			Application.LoadLevel(levelName);
		}
	}
}
