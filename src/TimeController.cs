/*
 * Maps a 0–1 value linearly onto the sky hour; for example, 0.5 with a range of 6 to 18 gives 12.
 */
using UnityEngine;

public class TimeController : MonoBehaviour {
	
	public TOD_Sky sky;
	public float minTime;
	public float maxTime;

	public void SetTime(float value) {
		sky.Cycle.Hour = minTime + (maxTime-minTime)*value;
	}
}
