/*
 * Orbits a camera around target. Drags change yaw x and pitch y, and scroll or a two-finger pinch
 * changes distance. UpdateCam sets Dummy on that orbit, and LateUpdate eases this transform a
 * fifth of the way toward Dummy every frame.
 */
using UnityEngine;

public class MouseOrbitCS : MonoBehaviour {

	public Transform target;
	public float distance = 10f;
	/// <summary>
	/// The limits apply only once MyZoom runs. Start places the camera at the given distance of 10,
	/// and the first zoom then clamps it into 50 to 100.
	/// </summary>
	public float distanceMinLimit = 50f;
	public float distanceMaxLimit = 100f;
	public float xSpeed = 250f;
	public float ySpeed = 120f;
	
	public float yMinLimit = -20f;
	public float yMaxLimit = 80f;

	public float touchDelta = 0;
	
	private float x = 0f;
	private float y = 0f;

	public Transform Dummy;

	public bool IsUIBlocker;


	/// <summary>
	/// This sets Dummy to a fixed local pose. x, y and distance keep their values, so the next drag
	/// or zoom puts Dummy back on the orbit.
	/// </summary>
	public void ResetPosition(){
		Dummy.localPosition = new Vector3(61.17385f,66.40298f,-46.08926f);

		Dummy.localEulerAngles = new Vector3(32.8f,6f,0f);

	}



	void Start () {
	    Vector3 angles = transform.eulerAngles;
	    x = angles.y;
	    y = angles.x;
		
		// Make the rigid body not change rotation
	   	if (GetComponent<Rigidbody>())
			GetComponent<Rigidbody>().freezeRotation = true;


		UpdateCam();

	}

	void LateUpdate(){
		// A factor of 0.2 per frame means the easing speed depends on the frame rate.
		this.transform.position = Vector3.Lerp(this.transform.position,Dummy.position,0.2f);
		this.transform.rotation = Quaternion.Lerp(this.transform.rotation,Dummy.rotation,0.2f);
	}

	public void MyDrag(){


		if(!gameObject.activeInHierarchy){
			return;
		}

		// With IsUIBlocker set, drags over an NGUI collider are ignored so they do not turn the
		// camera.
		if(IsUIBlocker && UICamera.hoveredObject != null && UICamera.hoveredObject.collider != null){return;}

		if (target) {
		
			if(Input.touchCount == 1){
				// Touch deltas are scaled by 0.0005, while mouse axes are scaled by 0.02.
				x += TouchExtend.FixedTouchDelta(Input.GetTouch(0)).x* xSpeed * 0.0005f ;
				y -= TouchExtend.FixedTouchDelta(Input.GetTouch(0)).y* ySpeed * 0.0005f;

				

			} else if (Input.GetMouseButton(0)  && Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer){
				x += Input.GetAxis("Mouse X") * xSpeed * 0.02f;
				y -= Input.GetAxis("Mouse Y") * ySpeed * 0.02f;

				

			}

			if(Input.touchCount == 2){
				Vector2 fingerGap = Input.GetTouch(0).position-Input.GetTouch(1).position;
				
				// The previous gap is rebuilt by stepping each finger back by its delta. For
				// example, a gap of 200 now and 180 before gives a touchDelta of 20, which is a
				// zoom in.
				Vector2 previousFingerGap = Input.GetTouch(0).position-TouchExtend.FixedTouchDelta(Input.GetTouch(0)) 
					- (Input.GetTouch(1).position-TouchExtend.FixedTouchDelta(Input.GetTouch(1)));

				touchDelta = fingerGap.magnitude - previousFingerGap.magnitude;

				MyZoom();
			} else {
				UpdateCam();
			}
		
		}


	}
	
	public void MyZoom(){
		if(!gameObject.activeInHierarchy){
			return;
		}

		float scroll = Input.mouseScrollDelta.y;
		
		if(Input.touchCount == 2){
			// For pinches the scroll value is touchDelta / 8, so 20 becomes 2.5 and distance drops
			// by 2.5.
			scroll = touchDelta/ 8f;
			}

		distance -= scroll;
		distance = Mathf.Clamp(distance,distanceMinLimit,distanceMaxLimit);
		
		UpdateCam();



	}
	
	private void UpdateCam(){
		y = ClampAngle(y, yMinLimit, yMaxLimit);
		Quaternion rotation = Quaternion.Euler(y, x, 0);
		Vector3 position = rotation * new Vector3(0.0f, 0.0f, -distance) + target.position;

		Dummy.rotation = rotation;
		Dummy.position = position;
	}
	
	private static float ClampAngle(float angle, float min, float max){

		// The angle is wrapped by one turn only when it is beyond ±360, and then clamped. With
		// limits of -20 to 80, a value of 370 becomes 10.
		if (angle < -360){
			angle += 360;
		}
		if (angle > 360){
			angle -= 360;
		}
		return Mathf.Clamp (angle, min, max);
	}
}
