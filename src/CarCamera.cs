using UnityEngine;

/// <summary>
/// Receives SetCar and ChangeCam from GameController on the same object: keeps the camera on the
/// car from one of the viewpoints, each an offset on the car's own axes.
/// </summary>
public class CarCamera : MonoBehaviour {

	public Transform cameraTransform;
	public Vector3[] viewpoints;
	private Transform car;
	private int curViewpoint;

	void SetCar(GameObject _car) {
		car = _car.transform;
	}

	/// <summary>
	/// Moves to the next viewpoint; after the last one comes the first.
	/// </summary>
	void ChangeCam() {
		curViewpoint ++;
		if (curViewpoint == viewpoints.Length) {
			curViewpoint = 0;
		}
	}

	void LateUpdate() {
		if (car) {
			cameraTransform.position = car.position + car.rotation * viewpoints[curViewpoint];
			cameraTransform.LookAt(car.position);
		}
	}
}
