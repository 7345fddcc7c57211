/*
 * Rebuilds the orbit every late frame: clears the parent's rotation, moves the camera back by
 * zoom, then tilts the parent angle degrees about its right axis.
 */
using UnityEngine;

public class CamOrbitale : MonoBehaviour {
	public Transform Dummy;
	public float zoom = 10;
	public float speed = 10.0f;
	public float angle = 45;

	void LateUpdate(){
		transform.localPosition = Vector3.zero;
		transform.parent.eulerAngles = Vector3.zero;
		transform.Translate (transform.forward * -zoom); 
		transform.parent.RotateAround (transform.parent.position, transform.parent.right, angle);
	}
}
