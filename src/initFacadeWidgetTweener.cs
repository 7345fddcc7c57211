/*
 * Sets the TweenPosition to slide 360 units left from the current local position.
 */
using UnityEngine;

public class initFacadeWidgetTweener : MonoBehaviour {
	void Start() {
		
		GetComponent<TweenPosition>().from = transform.localPosition;
		GetComponent<TweenPosition>().to = transform.localPosition+new Vector3(-360, 0, 0);
	}
}
