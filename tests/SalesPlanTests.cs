/*
 * Drives the sales-plan scene. Plan builds a LevelManager with three levels tagged by name, five
 * type toggles, a tooltip tween and label, and lots under RDC and R+1 that report clicks to the
 * manager through MessageSender. Turntable adds a FakeOrbitController with standard and HD movie
 * players, a camera under a parent and a drag relay. Tests then search by lot code, switch levels,
 * filter types, click lots, focus the camera and spin the turntable by mouse, yaw or touch. They
 * check which levels show, which player renders and which URLs open.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class SalesPlanTests : Host {
	/// <summary>
	/// Set only by Plan, and left null by the tests that build just the turntable.
	/// </summary>
	LevelManager manager;

	// Levels tagged by name, lots of types 1 to 5 and 9, and the turntable, after one frame.
	void Plan() {
		manager = Add<LevelManager>("Manager");
		manager.levelList.AddRange(new[] { "Plan de masse", "RDC", "R+1" });
		UIToggle[] t = Enumerable.Range(1, 5).Select(i => Add<UIToggle>("T" + i)).ToArray();
		manager.ToggleT1 = t[0]; manager.ToggleT2 = t[1]; manager.ToggleT3 = t[2]; manager.ToggleT4 = t[3]; manager.ToggleT5 = t[4];
		manager.tweenTooltip = Add<TweenPosition>("Tooltip");
		manager.tweenTooltip.enabled = false;
		manager.appartLabel = Add<UILabel>("Tooltip label");
		foreach (string level in manager.levelList) Make(level).tag = level;
		string[] lots = { "F01 RDC 1", "F02 RDC 2", "F11 R+1 3", "F12 R+1 4", "F13 R+1 5", "F14 R+1 9" };
		foreach (string[] lot in lots.Select(l => l.Split(' '))) {
			// Each lot is parented under the level object of that name, so it is visible only
			// while its level is active.
			GameObject go = Make(lot[0], GameObject.Find(lot[1]).transform);
			// Only F11 lies on +x and every other lot on +z, which lets the turntable and focus
			// checks confirm the view turned toward F11.
			go.transform.position = lot[0] == "F11" ? new Vector3(10, 0, 0) : new Vector3(0, 0, 10);
			go.AddComponent<Button>();
			go.AddComponent<MessageSender>().SendMessageTo = manager.gameObject;
			// The third field is the lot type. F14 has type 9, which matches none of the five
			// toggles.
			go.AddComponent<AppartType>().appartType = int.Parse(lot[2]);
		}
		Turntable();
		Frames(1);
	}

	/// <summary>
	/// GameObject.Find only returns active objects, so this yields the levels currently shown.
	/// </summary>
	string[] Levels() { return manager.levelList.Where(l => GameObject.Find(l)).ToArray(); }

	/// <summary>
	/// Builds a turntable that works without Plan and returns its controller for direct
	/// manipulation.
	/// </summary>
	static FakeOrbitController Turntable() {
		FakeOrbitController t = Add<FakeOrbitController>("Turntable");
		t.movieplayer = Add<MoviePlayer>("Movie");
		t.movieplayer.gameObject.AddComponent<MeshRenderer>();
		t.movieplayerHD = Add<MoviePlayer>("Movie HD");
		t.movieplayerHD.gameObject.AddComponent<MeshRenderer>();
		t.tagTransform = Make("Tag").transform;
		t.dummyTransform = Make("Dummy").transform;
		t.NGUIcamParent = Make("Camera parent").transform;
		// The camera starts 10 units back on -z, the position the focus test expects to stay
		// unchanged while F11 is hidden.
		Make("Camera", t.NGUIcamParent).transform.position = new Vector3(0, 0, -10);
		Add<MyOnInputDrag>("Drag").controller = t;
		return t;
	}

	[Fact]
	public void SearchShowsTheLotsLevelAndOpensItsTooltip() {
		Plan();
		RecherchePlanDeVente search = Add<RecherchePlanDeVente>("Search");
		UIInput input = search.gameObject.AddComponent<UIInput>();
		input.label = Add<UILabel>("Search label");
		search.levelManager = manager.gameObject;
		search.popuplistLabel = Add<UILabel>("Popup");
		UICamera.hoveredObject = Add<Collider>("Hovered").gameObject;
		// The lowercase f11 still finds F11. All toggles switch on, only R+1 stays visible, F11
		// becomes selected and the tooltip opens. The input clears, and the placeholder
		// "Recherche..." returns on the next frame.
		input.value = "f11";
		search.SearchPlanDevente();
		Assert.True(manager.ToggleT1.value && manager.ToggleT2.value && manager.ToggleT3.value && manager.ToggleT4.value && manager.ToggleT5.value);
		Assert.Equal(new[] { "R+1" }, Levels());
		Assert.Equal("R+1", search.popuplistLabel.text);
		Assert.Equal("F11", Selectable.selected.name);
		Assert.Equal("F11", manager.appartLabel.text);
		Assert.True(manager.tweenTooltip.enabled);
		Assert.Equal("", input.value);
		Frames(1);
		Assert.Equal("Recherche...", input.label.text);
	}

	/// <summary>
	/// f01 shows RDC and opens the F01 tooltip. The unknown f7 still shows RDC, and z11 still shows
	/// R+1, but neither opens a tooltip. A bare f leaves the popup empty and keeps Plan de masse
	/// shown.
	/// </summary>
	[Theory]
	[InlineData("f01", "RDC", "RDC", "F01")]
	[InlineData("f7", "RDC", "RDC", "")]
	[InlineData("z11", "R+1", "R+1", "")]
	[InlineData("f", "", "Plan de masse", "")]
	public void SearchMapsTheLevelDigitAndFindsOnlyNamedLots(string code, string popup, string level, string tooltip) {
		Plan();
		RecherchePlanDeVente search = Add<RecherchePlanDeVente>("Search");
		search.gameObject.AddComponent<UIInput>().value = code;
		search.levelManager = manager.gameObject;
		search.popuplistLabel = Add<UILabel>("Popup");
		search.SearchPlanDevente();
		Assert.Equal(popup, search.popuplistLabel.text);
		Assert.Equal(new[] { level }, Levels());
		Assert.Equal(tooltip, manager.appartLabel.text);
	}

	[Fact]
	public void LevelsShowOneAtATimeAndTogglesFilterTypes() {
		Plan();
		// Only Plan de masse is visible at start. Each AllT list collects exactly one lot by type,
		// and F14 of type 9 is in none of them.
		Assert.Equal(new[] { "Plan de masse" }, Levels());
		Assert.Equal(new[] { "F01", "F02", "F11", "F12", "F13" }, new[] { manager.AllT1, manager.AllT2, manager.AllT3, manager.AllT4, manager.AllT5 }.Select(l => l.Single().name));
		manager.ActiveLevel("R+1");
		Assert.Equal(new[] { "R+1" }, Levels());
		manager.ToggleT3.value = true;
		manager.refreshAppartFilter();
		// GetComponentsInChildren skips inactive objects by default, so this lists the lots still
		// visible. With only T3 on, that is F11, of type 3, and F14, whose type 9 no toggle hides.
		Assert.Equal(new[] { "F11", "F14" }, GameObject.Find("R+1").GetComponentsInChildren<AppartType>().Select(a => a.name));
	}

	[Fact]
	public void LotButtonsOpenTheTooltipTurnTheTurntableAndOpenSheets() {
		Plan();
		manager.ActiveLevel("R+1");
		GameObject ngui = Make("NGUI lot");
		ngui.AddComponent<UIButton>();
		MessageSender sender = ngui.AddComponent<MessageSender>();
		sender.NGUIButton = true;
		sender.SendMessageTo = manager.gameObject;
		Add<UILabel>("Label", ngui.transform).text = "F12";
		Frames(1);
		// The NGUI button reports the text of its child label, while the uGUI Button reports its
		// own object name. Once UICamera.hoveredObject is set, the NGUI click is ignored and the
		// label keeps F11.
		ngui.SendMessage("OnClick");
		Assert.Equal("F12", manager.appartLabel.text);
		GameObject.Find("F11").GetComponent<Button>().onClick.Invoke();
		Assert.Equal("F11", manager.appartLabel.text);
		UICamera.hoveredObject = Add<Collider>("Hovered").gameObject;
		ngui.SendMessage("OnClick");
		Assert.Equal("F11", manager.appartLabel.text);

		// After 70 frames the camera faces F11 from (10, 0, 0) at distance 10, the standard player
		// shows frame 54 and the tooltip tween has finished.
		Frames(70);
		Assert.True(Vector3.Distance(GameObject.Find("Camera").transform.position, new Vector3(10, 0, 0)) < 0.01f);
		Assert.Equal(54, Object.FindObjectOfType<FakeOrbitController>().movieplayer.videoFrame);
		Assert.Equal(1, manager.tweenTooltip.tweenFactor);
		manager.ShowPDF();
		manager.Show3DPDF();
		manager.ShowPDF();
		manager.Diffuse3DPDF();
		manager.DiffusePDF();
		string sheets = "file://" + Application.streamingAssetsPath + "/";
		// ShowPDF and DiffusePDF open the lot's sheet, while the 3D variants open the sheet
		// prefixed with 3D. Each is a file URL under streamingAssetsPath, and each call appends
		// one URL.
		Assert.Equal(new[] { "F11", "3DF11", "F11", "3DF11", "F11" }.Select(s => sheets + s + ".pdf"), Application.openedURLs);
		manager.HideToolPDF();
		Frames(70);
		Assert.Equal(0, manager.tweenTooltip.tweenFactor);
	}

	[Fact]
	public void FocusZoomsTowardTheNamedObjectOnly() {
		Plan();
		FakeOrbitController t = Object.FindObjectOfType<FakeOrbitController>();
		Transform cam = GameObject.Find("Camera").transform;
		// Focusing does nothing while F11's level is hidden. Once R+1 is active it turns the dummy
		// to 270 degrees of yaw and brings the camera from 10 to 5 for zoom 2.
		t.FocusObjectNamedAtZoom("F11", 2);
		Assert.Equal(0, t.dummyTransform.eulerAngles.y);
		Assert.Equal(new Vector3(0, 0, -10), cam.position);
		manager.ActiveLevel("R+1");
		t.FocusObjectNamedAtZoom("F11", 2);
		Assert.Equal(270, t.dummyTransform.eulerAngles.y, 3);
		Assert.Equal(5, cam.position.magnitude, 3);
	}

	[Fact]
	public void DragSpinsTheTurntableThroughItsFramesAndSettlesInHD() {
		FakeOrbitController t = Turntable();
		Frames(1);
		// Holding the left button with Mouse X at 2 steps through frames 1..71 while the standard
		// player renders. After release the yaw settles within 120 frames, and the HD player takes
		// over on the same frame.
		Input.mouseButtons[0] = true;
		Input.axes["Mouse X"] = 2;
		for (int i = 0; i < 10; i++) {
			GameObject.Find("Drag").SendMessage("OnMouseDrag");
			Frames(1);
		}
		Assert.InRange(t.movieplayer.videoFrame, 1, 71);
		Assert.True(t.movieplayer.GetComponent<Renderer>().enabled);
		Assert.False(t.movieplayerHD.GetComponent<Renderer>().enabled);
		Input.mouseButtons[0] = false;
		Frames(120);
		float yaw = t.dummyTransform.eulerAngles.y;
		Frames(10);
		Assert.Equal(yaw, t.dummyTransform.eulerAngles.y);
		Assert.Equal(t.movieplayer.videoFrame, t.movieplayerHD.videoFrame);
		Assert.True(t.movieplayerHD.GetComponent<Renderer>().enabled);
		Assert.False(t.movieplayer.GetComponent<Renderer>().enabled);
	}

	[Fact]
	public void YawPicksTheFrameAndHDFollowsAfterASettledFifthOfASecond() {
		FakeOrbitController t = Turntable();
		Frames(1);
		// Yaw 90 gives frame 18, consistent with 5 degrees per frame: 90 / 5 = 18. The HD player
		// is still hidden 10 frames after frame 18 is reached and is shown 3 frames later.
		t.dummyTransform.eulerAngles = new Vector3(0, 90, 0);
		for (int i = 0; i < 100 && t.movieplayerHD.videoFrame != 18; i++) Frames(1);
		Assert.Equal(18, t.movieplayer.videoFrame);
		Frames(10);
		Assert.False(t.movieplayerHD.GetComponent<Renderer>().enabled);
		Frames(3);
		Assert.True(t.movieplayerHD.GetComponent<Renderer>().enabled);
		// A four-frame swing to 100 degrees and back ends with HD rendering again.
		t.dummyTransform.eulerAngles = new Vector3(0, 100, 0);
		Frames(4);
		t.dummyTransform.eulerAngles = new Vector3(0, 90, 0);
		Frames(60);
		Assert.True(t.movieplayerHD.GetComponent<Renderer>().enabled);
		// With invertRotation the same yaw reads from the other side: (360 − 90) / 5 = 54.
		t.invertRotation = true;
		Frames(1);
		Assert.Equal(54, t.movieplayer.videoFrame);
	}

	[Fact]
	public void OneFingerDragTurnsByItsMoveOverTheFrameUpToALimitThatScalesWithTheFrames() {
		FakeOrbitController t = Turntable();
		Frames(1);
		Application.platform = RuntimePlatform.Android;
		// On Android, one touch moving 16 pixels over 1/30 s is expected to turn the yaw by 3
		// degrees.
		Input.touches = new[] { new Touch { deltaPosition = new Vector2(16, 0), deltaTime = 1 / 30f } };
		t.MyOnDrag();
		Frames(1);
		Assert.Equal(3, t.dummyTransform.eulerAngles.y, 3);
		// With MaxFrame at 36, a 32-pixel move takes the yaw from 3 to 7.5 degrees.
		t.MaxFrame = 36;
		Input.touches[0].deltaPosition = new Vector2(32, 0);
		t.MyOnDrag();
		Frames(1);
		Assert.Equal(7.5f, t.dummyTransform.eulerAngles.y, 3);
	}
}
