/*
 * Moves the object forward by hand in OnAnimatorMove, instead of with the animator's own root
 * motion, at the animator's Runspeed float times 1.4.
 */
using UnityEngine;

[RequireComponent (typeof (Animator))]
public class RootMotionScript : MonoBehaviour {

	void OnAnimatorMove()
	{
		Animator animator = GetComponent<Animator> ();
		if (animator) 
		{
			Vector3 newPosition = transform.position;
			// A Runspeed of 5 moves the object 7 units per second along its forward axis.
			newPosition += transform.forward * animator.GetFloat("Runspeed") * Time.deltaTime *1.4f;
			transform.position = newPosition;
		}
	}

}
