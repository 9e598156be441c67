// Stand-in for the waypoint path mover that the game's traffic cars carry (an outside asset): moves
// its object along the waypoints at a speed, round and round; Pause stops it for some seconds or
// until Resume.
using UnityEngine;

public class PathMover : MonoBehaviour {

	public Vector3[] waypoints;
	public float speed;
	private int next;
	private bool paused;
	private float resumeAt;

	void Update() {
		if (paused && Time.time < resumeAt) {
			return;
		}
		paused = false;
		if (waypoints == null || waypoints.Length == 0) {
			return;
		}
		Vector3 toNext = waypoints[next] - transform.position;
		float step = speed * Time.deltaTime;
		if (toNext.magnitude <= step) {
			transform.position = waypoints[next];
			next = (next + 1) % waypoints.Length;
		} else {
			transform.position = transform.position + toNext.normalized * step;
		}
	}

	public void Pause(float seconds) {
		paused = true;
		resumeAt = Time.time + seconds;
	}

	public void Resume() {
		paused = false;
	}
}
