/*
 * Grows a UI text by speed units of scale per second and fades it in the given colour, then
 * destroys it after lifeTime seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class ExpandingMessages: MonoBehaviour {

	public float speed = 100.0f;
	public float lifeTime = 2.0f;
	public Color color;
	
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

		myRectTransform.localScale = new Vector3(
			myRectTransform.localScale.x + Time.deltaTime * speed, 
			myRectTransform.localScale.y + Time.deltaTime * speed, 
			myRectTransform.localScale.z + Time.deltaTime * speed);
		
		// At half an alpha unit per second, alpha reaches 0 exactly at the default 2 second
		// lifetime.
		alpha -= Time.deltaTime*0.5f;

		myText.color = new Color(color.r, color.g, color.b, alpha);
	}
}
