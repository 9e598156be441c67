/*
 * Moves a UI text up by speed units per second while fading it as white text, then destroys it
 * after lifeTime seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class FloatingMessages: MonoBehaviour {

	public float speed = 100.0f;
	public float lifeTime = 2.0f;

	private RectTransform myRectTransform;
	private Text myText;
	private float alpha = 1.0f;

	IEnumerator Start () {
		myRectTransform = GetComponent<RectTransform>();
		myText = GetComponent<Text>();
		
		myRectTransform.localPosition =  Vector3.zero;
		yield return new WaitForSeconds(lifeTime);
		Destroy (gameObject);
	}

	void Update () {
		myRectTransform.localPosition = new Vector3(myRectTransform.localPosition.x, myRectTransform.localPosition.y + Time.deltaTime*speed, myRectTransform.localPosition.z);

		// Alpha reaches 0 after one second, halfway through the default 2 second lifetime.
		alpha -= Time.deltaTime;
		myText.color = new Color(1.0f, 1.0f, 1.0f, alpha);
	}
}
