using UnityEngine;

public static class TouchExtend {

	/// <summary>
	/// The touch's move over this frame: deltaPosition covers touch.deltaTime, which can differ
	/// from the frame's.
	/// </summary>
	public static Vector2 FixedTouchDelta(this Touch touch) {
		if (touch.deltaTime > 0) {
			return touch.deltaPosition * (Time.deltaTime / touch.deltaTime);
		}
		return touch.deltaPosition;
	}
}
