/*
 * Orbits the camera around target, turning slowly on its own. When useTouch is set, one-finger
 * drags rotate the camera and two-finger pinches change its distance. Any such touch pauses the
 * automatic turn for delay seconds. Each frame the yaw x and pitch y become a rotation, and the
 * camera is placed distance units back from the target along it.
 */
using UnityEngine;

public class MouseOrbitImproved : MonoBehaviour {
	
	public bool useTouch;
    private float lastDist;
    private float curDist;
	public float pinchSpeed;
	public Transform target;
	public float distance = 1.5f;
	public int cameraSpeed = 5;
	public float xSpeed = 175.0f;
	public float ySpeed = 75.0f;
	public int yMinLimit = 10;
	public int yMaxLimit = 80;
	public int yStart;
	public float minDistance = 0.5f;
	public float maxDistance = 1.5f;
	private float x;
	private float y;
	private Touch touch;
	
	private bool isManualRotate;
	private float startTime;
	private float endTime;
	/// <summary>
	/// This is how many seconds the automatic spin stays paused after the last manual touch.
	/// </summary>
	private float delay = 5.0f;
	
	private Transform myTransform;

	void Awake() {
		myTransform = transform;
	}

	void Start ()
	{
		Vector3 angles = transform.eulerAngles;
		// The starting yaw and pitch come from the current rotation, so the first frame does not
		// jump.
		x = angles.y;
		y = angles.x;
		// Make the rigid body not change rotation
		if (rigidbody)
			rigidbody.freezeRotation = true;       
	}
	
	void Update ()
	{
		if (target && camera) {
			if(!isManualRotate) {
				// The automatic spin adds xSpeed * 0.002 degrees per frame, so 175 gives 0.35
				// degrees per frame, tied to the frame rate.
				x += xSpeed * 0.002f;
			} else {
				// startTime is counted up by frame time until it passes endTime, which
				// ManualRotate sets delay seconds ahead.
				startTime += Time.deltaTime;
				if(startTime > endTime) {
					isManualRotate = false;
				}
			}
			
			if (Input.touchCount == 1) {	
            	if(Input.GetTouch(0).phase == TouchPhase.Moved && useTouch) {                	
                	touch = Input.GetTouch(0);
					// Drag deltas in pixels become angles: a 10-pixel horizontal move with xSpeed
					// 175 adds 10 * 175 * 0.02 = 35 degrees. Vertical drags subtract, so dragging
					// up lowers the pitch.
					x += touch.deltaPosition.x * xSpeed  * 0.02f;
					y -= touch.deltaPosition.y * ySpeed  * 0.02f;
					ManualRotate();
				}
        	}
			
			if (Input.touchCount > 1) {
            	if(Input.GetTouch(0).phase == TouchPhase.Moved || Input.GetTouch(1).phase == TouchPhase.Moved) {
                	if(useTouch) {
						Touch firstTouch = Input.GetTouch(0);
						Touch secondTouch = Input.GetTouch(1);
						curDist = Vector2.Distance(firstTouch.position, secondTouch.position);
						// Spreading fingers moves the camera out and pinching moves it in. Each
						// step is the distance between the two touch deltas times pinchSpeed / 10,
						// and the distance stays between minDistance and maxDistance.
						if(curDist > lastDist) {
							distance += Vector2.Distance(firstTouch.deltaPosition, secondTouch.deltaPosition) * pinchSpeed / 10.0f;
						} else {
							distance -= Vector2.Distance(firstTouch.deltaPosition, secondTouch.deltaPosition) * pinchSpeed / 10.0f;
						}
						distance = Mathf.Clamp(distance, minDistance, maxDistance);
						
						// Spreading or pinching is judged against the distance stored on the
						// previous two-finger frame.
						lastDist = curDist;
						ManualRotate();
					}
				}
        	}			
	
			// Pitch stays within yMinLimit to yMaxLimit, which is 10 to 80 degrees by default.
			y = ClampAngle(y, yMinLimit, yMaxLimit);
			
			Quaternion rotation = Quaternion.Euler(y, x, 0);
			Vector3 direction = new Vector3(0, 0, -distance);
			// Rotating (0, 0, -distance) puts the camera behind the target along its own forward
			// axis, so it faces the target.
			Vector3 position = rotation * direction + target.position;
			
			myTransform.rotation = rotation;
			myTransform.position = position;
		}
	}
	
	void ManualRotate() {
		isManualRotate = true;
		startTime = Time.timeSinceLevelLoad;
		endTime = Time.timeSinceLevelLoad + delay;
	}
	
	/// <summary>
	/// The angle wraps once by 360 beyond ±360 and is then clamped; for example, 400 becomes 40,
	/// which stays 40 within 10 to 80.
	/// </summary>
	static float ClampAngle (float angle, float min, float max)
	{
		if (angle < -360)
			angle += 360;
		if (angle > 360)
			angle -= 360;
		return Mathf.Clamp (angle, min, max);
	}
}
