/*
 * Runs the camera scripts through the engine's frames and checks which camera ends up active, how
 * a switch overlaps the Fade prefab, how orbit input moves the dummy within its limits, and how an
 * off-centre viewport changes the projection. Each test builds its objects with Host's Add and
 * Make, advances with Frames or Until, and then asserts on active flags, transforms, tween factors
 * and matrices. Shown gives the active cameras by name, so a single active camera reads as its
 * name alone.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CameraTests : Host {

	// The four cameras tagged MainCamera, the facade panel, an open info panel and the compass, after Start.
	static CamManager Cams(CamManager.CameraMode mode) {
		CamManager cm = Add<CamManager>("Cams");
		cm.cameraMode = mode;
		GameObject[] cams = new[] { "Orbital", "Facade", "FacadeB", "Pieton" }.Select(n => Add<Camera>(n).gameObject).ToArray();
		foreach (GameObject c in cams) c.tag = "MainCamera";
		cm.OrbitalCam = cams[0]; cm.FacadeCam = cams[1]; cm.FacadeCamB = cams[2]; cm.PietonCam = cams[3];
		// The first test moves Pieton elsewhere and then expects it back at this position after
		// the switch.
		cm.PietonCam.transform.position = new Vector3(5, 1, 0);
		cm.facadePanelTween = Add<TweenPosition>("Facade panel");
		cm.facadePanelTween.enabled = false;
		InfoManager info = Add<InfoManager>("Info");
		info.infoPanelTween = Add<TweenPosition>("Info panel");
		info.infoPanelTween.enabled = false;
		cm.InfoManagerToSetAtCameraSwitches.Add(info);
		cm.Boussole = Add<ConnectTransform>("Compass").gameObject;
		// One frame lets the scripts start; each test's first check expects only the starting
		// mode's camera to be active.
		Frames(1);
		return cm;
	}

	static string Shown(CamManager cm) {
		// Names keep the order Orbital, Facade, FacadeB, Pieton, so two active cameras would read
		// as "Facade,Pieton" and fail a single-name check.
		return string.Join(",", new[] { cm.OrbitalCam, cm.FacadeCam, cm.FacadeCamB, cm.PietonCam }.Where(c => c.activeSelf).Select(c => c.name));
	}

	[Fact]
	public void SwitchSwapsCamerasBehindTheFadeAndResetsTheRest() {
		CamManager cm = Cams(CamManager.CameraMode.Facade);
		Assert.Equal("Facade", Shown(cm));
		InfoManager info = cm.InfoManagerToSetAtCameraSwitches[0];
		info.ToggleInfoPanel();
		cm.ToggleFacadePanel();
		// 61 frames at 1/60 s let the panel tween finish, so its factor is expected to be 1.
		Frames(61);
		Assert.Equal(1, cm.facadePanelTween.tweenFactor);
		cm.PietonCam.transform.position = new Vector3(9, 9, 9);
		cm.FacadeCamB.transform.eulerAngles = new Vector3(0, 30, 0);

		cm.SetFacadeBCam();
		Assert.True(GameObject.Find("Fade(Clone)"));
		// The swap is expected about 60 frames after the request, while Fade(Clone) already
		// exists, so the cameras change while the screen is covered.
		Assert.InRange(Until(() => Shown(cm) == "FacadeB"), 59, 62);
		// Precision 1 means the factor must round to 0.0, so the facade panel is expected to be
		// closed by the switch.
		Assert.Equal(0, cm.facadePanelTween.tweenFactor, 1);
		Assert.True(info.bIsOpen);
		// The info panel closes some frames after the swap, and by then Pieton is back at the (5,
		// 1, 0) set in Cams.
		Until(() => !info.bIsOpen);
		Assert.Equal(new Vector3(5, 1, 0), cm.PietonCam.transform.position);
		Frames(1);
		// One more frame later, the compass is expected to follow FacadeB's yaw of 30 degrees.
		Assert.Equal(30, cm.Boussole.transform.eulerAngles.y, 3);
		Assert.InRange(Until(() => !GameObject.Find("Fade(Clone)")), 58, 62);
	}

	[Theory]
	[InlineData("SetFacadeCam", CamManager.CameraMode.Pieton, "Facade")]
	[InlineData("SetPietonCam", CamManager.CameraMode.Orbital, "Pieton")]
	[InlineData("SetOrbitalCam", CamManager.CameraMode.Facade, "Orbital")]
	public void EachRequestEndsOnItsCamera(string request, CamManager.CameraMode start, string shown) {
		CamManager cm = Cams(start);
		// Reflection looks the method up by name, so a renamed method gives a null reference here.
		typeof(CamManager).GetMethod(request).Invoke(cm, null);
		Until(() => !GameObject.Find("Fade(Clone)"));
		Assert.Equal(shown, Shown(cm));
	}

	[Fact]
	public void RequestDuringTheFadeRedirectsTheSwitch() {
		CamManager cm = Cams(CamManager.CameraMode.Facade);
		cm.SetOrbitalCam();
		// The second request lands 20 frames into the first fade, and the camera shown at the end
		// is expected to be the later one.
		Frames(20);
		cm.SetPietonCam();
		Until(() => !GameObject.Find("Fade(Clone)"));
		Assert.Equal("Pieton", Shown(cm));
	}

	[Fact]
	public void DoubleTapOnAPhoneMovesToTheNextCamera() {
		CamManager cm = Cams(CamManager.CameraMode.Facade);
		// On the default WindowsPlayer platform, a double tap is expected to change nothing.
		Input.touches = new[] { new Touch { tapCount = 2 } };
		cm.SwicthCameraMode();
		Frames(200);
		Assert.Equal("Facade", Shown(cm));
		Application.platform = RuntimePlatform.Android;
		// On Android a single tap is ignored too; only a tapCount of 2 advances the mode.
		Input.touches = new[] { new Touch { tapCount = 1 } };
		cm.SwicthCameraMode();
		Frames(200);
		Assert.Equal("Facade", Shown(cm));
		Input.touches = new[] { new Touch { tapCount = 2 } };
		// The expected cycle is Facade, FacadeB, Pieton, Orbital and back to Facade; 200 frames
		// leave each fade time to finish.
		foreach (string next in new[] { "FacadeB", "Pieton", "Orbital", "Facade" }) {
			cm.SwicthCameraMode();
			Frames(200);
			Assert.Equal(next, Shown(cm));
		}
		// A second manager that starts in FacadeB also goes on to Pieton, with the platform still
		// Android.
		cm = Cams(CamManager.CameraMode.FacadeB);
		cm.SwicthCameraMode();
		Frames(200);
		Assert.Equal("Pieton", Shown(cm));
	}

	[Fact]
	public void OrbitDragsAndZoomsDummyWithinItsLimitsAndTheCameraEases() {
		MouseOrbitCS orbit = Add<MouseOrbitCS>("Orbit camera");
		orbit.target = Make("Target").transform;
		orbit.Dummy = Make("Dummy").transform;
		Frames(1);
		// After the first frame, the camera stands 2 units behind the target at the origin.
		Assert.Equal(new Vector3(0, 0, -2), orbit.transform.position);
		Input.mouseButtons[0] = true;
		Input.axes["Mouse X"] = 1;
		Input.axes["Mouse Y"] = -1;
		orbit.MyDrag();
		// A drag of Mouse X 1 and Mouse Y -1 turns the dummy to pitch 2.4 and yaw 5 degrees.
		Assert.Equal(2.4f, orbit.Dummy.eulerAngles.x, 3);
		Assert.Equal(5, orbit.Dummy.eulerAngles.y, 3);
		// A large downward drag is expected to stop the pitch at 80 degrees.
		Input.axes["Mouse Y"] = -100;
		orbit.MyDrag();
		Assert.Equal(80, orbit.Dummy.eulerAngles.x, 3);
		Input.mouseScrollDelta = new Vector2(0, 1);
		orbit.MyZoom();
		// One notch of scroll is expected to put the dummy 50 units from the origin.
		Assert.Equal(50, orbit.Dummy.position.magnitude, 3);
		Input.mouseButtons[0] = false;
		orbit.distance = 60;
		// The touches start 280 apart (10 and 290) and move to 0 and 300, so the spread grows by
		// 20, which touchDelta records; the distance then goes from 60 to 57.5.
		Input.touches = new[] {
			new Touch { position = new Vector2(0, 0), deltaPosition = new Vector2(-10, 0), deltaTime = 1 / 60f },
			new Touch { position = new Vector2(300, 0), deltaPosition = new Vector2(10, 0), deltaTime = 1 / 60f } };
		orbit.MyDrag();
		Assert.Equal(20, orbit.touchDelta, 3);
		Assert.Equal(57.5f, orbit.Dummy.position.magnitude, 3);

		// With IsUIBlocker set and a UI object hovered, a mouse drag is expected to leave the
		// pitch at 80.
		orbit.IsUIBlocker = true;
		UICamera.hoveredObject = Add<Collider>("Hovered").gameObject;
		Input.touches = new Touch[0];
		Input.mouseButtons[0] = true;
		orbit.MyDrag();
		Assert.Equal(80, orbit.Dummy.eulerAngles.x, 3);
		orbit.ResetPosition();
		// ResetPosition is expected to put the dummy at this fixed pose with a pitch of 32.8.
		Assert.Equal(new Vector3(61.17385f, 66.40298f, -46.08926f), orbit.Dummy.position);
		Assert.Equal(32.8f, orbit.Dummy.eulerAngles.x, 3);
	}

	[Fact]
	public void OrbitalPoseStandsZoomBackFromThePitchedParent() {
		Transform pivot = Make("Pivot").transform;
		pivot.position = new Vector3(1, 2, 3);
		pivot.eulerAngles = new Vector3(10, 20, 30);
		// After a frame, the parent's pitch is expected to be 45 with its other angles zeroed, and
		// the camera 10 units back along its own forward from the pivot.
		CamOrbitale cam = Add<CamOrbitale>("Camera", pivot);
		cam.transform.localEulerAngles = Vector3.zero;
		Frames(1);
		Assert.Equal(new Vector3(45, 0, 0), pivot.eulerAngles);
		Assert.True(Vector3.Distance(pivot.position - cam.transform.forward * 10, cam.transform.position) < 1e-4f);
	}

	[Fact]
	public void OffCentreProjectionCropsTheViewportAndShiftsTheImage() {
		Camera cam = Add<Camera>("Camera");
		CamScript script = cam.gameObject.AddComponent<CamScript>();
		Matrix4x4 full = cam.projectionMatrix;
		// An offset of (0.2, -0.5) crops the viewport to x 0 to 0.8 and y 0.5 to 1.
		script.viewportOffset = new Vector2(0.2f, -0.5f);
		cam.gameObject.SendMessage("OnPreCull");
		Assert.Equal(new Rect(0, 0.5f, 0.8f, 0.5f), cam.rect);
		Matrix4x4 m = cam.projectionMatrix;
		// Width 0.8 scales m[0,0] by 1/0.8 = 1.25 and height 0.5 scales m[1,1] by 2, and the
		// off-axis terms shift the image.
		Assert.Equal(new[] { full[0, 0] * 1.25f, full[1, 1] * 2, 0.25f, -1f }, new[] { m[0, 0], m[1, 1], m[0, 2], m[1, 2] });
		// With bStop set, the rect the test wrote is left as it is.
		script.bStop = true;
		cam.rect = new Rect(0, 0, 1, 1);
		cam.gameObject.SendMessage("OnPreCull");
		Assert.Equal(new Rect(0, 0, 1, 1), cam.rect);
		script.bStop = false;
		// An offset of a full width is expected to leave a viewport 0.001 wide rather than zero.
		script.viewportOffset = new Vector2(1, 0);
		cam.gameObject.SendMessage("OnPreCull");
		Assert.Equal(0.001f, cam.rect.width);
	}
}
