/*
 * Keeps this object a fixed height above a target each physics step, copying its rotation; with no
 * target set, Start finds the object tagged Player.
 */
using UnityEngine;

public class CarArrow : MonoBehaviour {

	public Transform target;
	private Transform myTransform;
	private Vector3 offset;

	public float offsetY = 20.0f;

	// Use this for initialization
	void Start () {
		myTransform = transform;
		offset = new Vector3(0, offsetY, 0);
		if (!target) {
			target = GameObject.FindGameObjectWithTag("Player").transform;
		}
	}

	public void SetTarget(Transform _target) {
		target = _target;
	}
	
	void FixedUpdate () {
		myTransform.position = target.position + offset;
		myTransform.rotation = target.rotation;
	}
}
