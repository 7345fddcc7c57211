/*
 * Passes the mouse drag on this object's collider to controller.MyOnDrag every frame, and prints a
 * debug line each time.
 */
using UnityEngine;

public class MyOnInputDrag : MonoBehaviour {

	public FakeOrbitController controller;

	void OnMouseDrag(){

		print("ol");
		controller.MyOnDrag();

	}

}
