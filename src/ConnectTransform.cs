using UnityEngine;

/// <summary>
/// Takes the rotation of connectedTransform each frame, as the compass follows the camera.
/// </summary>
public class ConnectTransform : MonoBehaviour {

	public Transform connectedTransform;

	void LateUpdate() {
		if (connectedTransform) {
			transform.rotation = connectedTransform.rotation;
		}
	}
}
