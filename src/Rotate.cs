/*
 * Spins the object around direction at speed degrees per second, but only while its MeshRenderer
 * is enabled.
 */
using UnityEngine;

public class Rotate : MonoBehaviour {
	
	public float speed;
	public Vector3 direction = Vector3.right;
	private Transform myTrans;
	private MeshRenderer mr;
	
	void Start () {
		myTrans = transform;
		mr = myTrans.GetComponent<MeshRenderer>();
	}
	
	void Update () {
		if(mr.enabled) {
			myTrans.Rotate(direction , Time.deltaTime * speed);
		}
	}
}
