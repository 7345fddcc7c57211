/*
 * Sets the TweenPosition to slide down from the current local position by 100 units, or by 150
 * when Is3DEnabled is set.
 */
using UnityEngine;

public class initToolTipTweener : MonoBehaviour {
	
	public bool Is3DEnabled = false;
	
	void Start() {
		
		float diff = 100f;
		
		if(Is3DEnabled)
		{
			//for 3d tooltip
			diff = 150f;
		}
		
		GetComponent<TweenPosition>().from = transform.localPosition;
		GetComponent<TweenPosition>().to = transform.localPosition-new Vector3(0, diff, 0);
	}
}
