/*
 * Spins the object about its own up axis from a random starting angle at scrollSpeed degrees per
 * second, keeping it at its parent's origin.
 */
using UnityEngine;

public class AutoRotate : MonoBehaviour {
    float rnd;
    public float scrollSpeed = 0.1f;
	
	void Start(){
		rnd = Random.Range(0f, 360f);
		transform.RotateAround(transform.position,transform.up,rnd); 
	}
	
	// Update is called once per frame
	void Update () {
		transform.RotateAround(transform.position,transform.up,Time.deltaTime*scrollSpeed); 
		transform.localPosition = Vector3.zero;
	}
}
