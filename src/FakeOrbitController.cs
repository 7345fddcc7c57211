using UnityEngine;

/// <summary>
/// Turntable view. A drag spins dummyTransform around this object, and tagTransform eases after it.
/// Its yaw picks one of MaxFrame video frames. The low-res player shows while turning, and the HD
/// player shows 0.2 s after the view settles.
/// </summary>
public class FakeOrbitController : MonoBehaviour
{
    public MoviePlayer movieplayer;
    public MoviePlayer movieplayerHD;
    public int MaxFrame = 72;
    public bool simulateFakeRotation = true;
    public float sensibility = 3;
    public Transform tagTransform;
	public Transform dummyTransform;

    public bool invertRotation;
	public int currentMaterialIndex =0;

	public Transform NGUIcamParent;

    void Start()
    {
		Application.targetFrameRate  = 60;
		NGUIcamParent.GetChild(0).LookAt(NGUIcamParent.position);
		startDistance = Vector3.Distance(NGUIcamParent.GetChild(0).position, NGUIcamParent.position);
		movieplayerHD.gameObject.GetComponent<Renderer>().enabled = true;
		movieplayer.gameObject.GetComponent<Renderer>().enabled = false;
    }

    float rotationForce = 0;
    float lastInputTime = 0;
	float startDistance;
	bool hdUpToDate = true;

	/// <summary>
	/// Stops the spin and turns dummyTransform so that the camera comes round to the side of the
	/// named object, seen from NGUIcamParent; LateUpdate then eases the view there. The camera
	/// stands at its Start distance divided by zoom.
	/// </summary>
	public void FocusObjectNamedAtZoom(string name, int zoom)
	{
		GameObject focused = GameObject.Find(name);
		if (!focused) {
			return;
		}
		rotationForce = 0;
		Transform cam = NGUIcamParent.GetChild(0);
		Vector3 toCam = cam.position - NGUIcamParent.position;
		Vector3 toFocused = focused.transform.position - NGUIcamParent.position;
		// The camera's yaw about NGUIcamParent, less the parent's own yaw, which follows dummyTransform.
		float camYaw = Mathf.Atan2(toCam.x, toCam.z) * Mathf.Rad2Deg - NGUIcamParent.eulerAngles.y;
		float focusedYaw = Mathf.Atan2(toFocused.x, toFocused.z) * Mathf.Rad2Deg;
		dummyTransform.RotateAround(transform.position, Vector3.up, focusedYaw - camYaw - dummyTransform.eulerAngles.y);
		cam.position = NGUIcamParent.position + toCam.normalized * (startDistance / zoom);
	}

    public void MyOnDrag()
    {

			// The frame factor MaxFrame / 72f: 72 frames give 1, and 36 frames give 0.5.
			float maxRot = 3 * (MaxFrame / 72f);
	    	if (Input.GetMouseButton (0)  && Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer) {
			rotationForce = Mathf.Clamp (Input.GetAxis ("Mouse X") * (MaxFrame / 72f), -maxRot, maxRot);
				} else if(Input.touchCount == 1){
					rotationForce = Mathf.Clamp (TouchExtend.FixedTouchDelta(Input.GetTouch(0)).x / 8f, -maxRot, maxRot);
				}
    }

    public void LateUpdate()
    {
			dummyTransform.RotateAround(transform.position,Vector3.up,rotationForce*sensibility);

		if( Input.touchCount == 1  ||  (Input.GetMouseButton (0) && Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer ))
            lastInputTime = Time.time;
        // Momentum: starting 0.1 s after the last input, the force decays by 4 per second (times
        // the frame factor) and snaps to zero below 0.1.
        if (Time.time - lastInputTime > 0.1f && Mathf.Abs(rotationForce) > 0.1f)
            rotationForce = rotationForce - Time.deltaTime * 4 * (MaxFrame / 72f) * Mathf.Sign(rotationForce);
        if (Mathf.Abs(rotationForce) <= 0.1f)
            rotationForce = 0;

	tagTransform.rotation = Quaternion.Lerp(tagTransform.rotation,dummyTransform.rotation,0.2f);
	NGUIcamParent.rotation = tagTransform.rotation;

		// Example: a yaw of 90 with 72 frames gives frame 18. The clamp keeps yaw values near 360
		// at frame 71.
		int maFrame = Mathf.Clamp((int) Mathf.Floor(tagTransform.eulerAngles.y / 360 * MaxFrame),0,MaxFrame-1);

		if(simulateFakeRotation){
			// Snaps the camera yaw to the shown frame, which is 5 degree steps when there are 72
			// frames.
			NGUIcamParent.eulerAngles = new Vector3(NGUIcamParent.eulerAngles.x,(float) maFrame / MaxFrame * 360 ,NGUIcamParent.eulerAngles.z);

		}
		if(invertRotation && maFrame != 0){

			// Mirrors the frame index, so 18 becomes 54; frame 0 stays 0.
			maFrame = Mathf.Clamp(Mathf.Abs(maFrame - MaxFrame),0,MaxFrame - 1);
		}

		if (currentMaterialIndex != maFrame) {
			// Cancels any pending HD swap so that a stale HD frame never reappears, and marks the HD
			// frame for drawing again, even if the view settles back on the frame it showed.
			this.StopAllCoroutines();
			hdUpToDate = false;
			movieplayerHD.gameObject.GetComponent<Renderer>().enabled = false;
			movieplayer.gameObject.GetComponent<Renderer>().enabled = true;
			currentMaterialIndex = maFrame;
			movieplayer.videoFrame = currentMaterialIndex;
		}
		// The HD frame is updated only once tagTransform has fully caught up with dummyTransform.
		if (!hdUpToDate && tagTransform.rotation == dummyTransform.rotation) {
			movieplayerHD.videoFrame = movieplayer.videoFrame;
			hdUpToDate = true;
			StartCoroutine (DrawHDMovie ());
		}
    }

	System.Collections.IEnumerator DrawHDMovie(){
		yield return new WaitForSeconds (0.2f);
		movieplayerHD.gameObject.GetComponent<Renderer>().enabled = true;
		movieplayer.gameObject.GetComponent<Renderer>().enabled = false;
	}
}
