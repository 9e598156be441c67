/*
 * Gives each tree a random scale of 4 to 5 on each axis, then turns it every frame to face the
 * player horizontally.
 */
using UnityEngine;

public class Trees : MonoBehaviour {

	private Transform player;
	private Transform myTransform;
	
	void Start () {
		player = GameObject.FindGameObjectWithTag("Player").transform;
		myTransform = transform;
		
		myTransform.localScale = new Vector3(Random.Range(4.0f, 5.0f), Random.Range(4.0f, 5.0f), Random.Range(4.0f, 5.0f));
	}
	
	void Update () {
		// Using the tree's own height keeps it upright instead of tilting toward the player.
		Vector3 target = new Vector3(player.position.x, myTransform.position.y, player.position.z);
		myTransform.LookAt(target);
	}
}
