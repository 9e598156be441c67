/*
 * Opens url when this object's collider is clicked, provided url is set.
 */
using UnityEngine;

public class Reklama : MonoBehaviour {

	public string url;
	
	void OnMouseDown() {
		if(url != null && !url.Equals(string.Empty)) {
			Application.OpenURL(url);
		}
	}
}
