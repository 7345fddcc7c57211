using UnityEngine;

/// <summary>
/// The bubble view's camera. Its field of view eases toward DummyFieldOfView, and it turns with
/// the gyroscope when IsGyroEnabled, else it holds the pitch xRotationAngle.
/// </summary>
public class CameraFreeMove : MonoBehaviour {

	public float xRotationAngle;
	public float DummyFieldOfView = 60;
	public bool IsGyroEnabled;

	void LateUpdate() {
		// Closes 20% of the gap each frame, as MouseOrbitCS eases toward its Dummy.
		camera.fieldOfView = Mathf.Lerp(camera.fieldOfView, DummyFieldOfView, 0.2f);
		if (IsGyroEnabled) {
			transform.rotation = Input.gyro.attitude;
		} else {
			transform.eulerAngles = new Vector3(xRotationAngle, transform.eulerAngles.y, 0);
		}
	}
}
