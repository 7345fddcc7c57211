/*
 * Exercises scene components one at a time on the Host harness. Tests build objects with Add or
 * Make, set public fields, step simulated frames with Frames or Until, and then assert the
 * resulting state. Results that outlive a single call are read from static records such as
 * Application.openedURLs and GUI.drawn. Styled is the only shared helper: it pairs a component
 * with ApplyTemplateSettings, and the styling only takes effect once a frame has run.
 */
using System.Linq;
using MapObjects;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ColorType = ApplyTemplateSettings.ColorType;
using FontType = ApplyTemplateSettings.FontType;

public class PropsTests : Host {

	[Fact]
	public void MapZoomsByOneAndChangesTypeAFrameLater() {
		MapManagerAccess access = Add<MapManagerAccess>("Map");
		Manager map = access.gameObject.AddComponent<Manager>();
		access.Zoom();
		access.DeZoom();
		access.DeZoom();
		Assert.Equal(new[] { 19, 18, 17 }.Select(z => "Map at zoom " + z + ", type 0"), map.shown);
		// Each entry pairs a mode name with the map type it should produce. Route and Plan both
		// fall back to type 0.
		foreach (string[] mode in new[] { "Satellite 1", "Hybride 2", "Terrain 3", "Route 0", "Plan 0" }.Select(m => m.Split(' '))) {
			int refreshes = map.shown.Count;
			access.ChangeMapMode(mode[0]);
			// A mode change must not refresh within the same call. The refresh count only grows
			// after the next frame.
			Assert.Equal(refreshes, map.shown.Count);
			Frames(1);
			// The zoom stays at 17 through every mode change, and only the type moves.
			Assert.Equal("Map at zoom 17, type " + mode[1], map.shown.Last());
		}
	}

	[Fact]
	public void TimeSliderSetsTheHourAndTheClockShowsItFloored() {
		TOD_Sky sky = Add<TOD_Sky>("Sky");
		TimeController slider = Add<TimeController>("Slider");
		slider.sky = sky;
		slider.minTime = 6;
		slider.maxTime = 20;
		// SetTime maps the 0..1 slider value into minTime..maxTime, so 6 + 0.5 × (20 − 6) = 13.
		slider.SetTime(0.5f);
		Assert.Equal(13, sky.Cycle.Hour);
		SetLabelTime clock = Add<SetLabelTime>("Clock");
		clock.gameObject.AddComponent<UILabel>();
		clock.sky = sky;
		clock.baseText = "Heure : ";
		// The clock floors the hour and appends "h" to baseText, so 14.7 is shown as "14h" after
		// one frame.
		sky.Cycle.Hour = 14.7f;
		Frames(1);
		Assert.Equal("Heure : 14h", clock.GetComponent<UILabel>().text);
	}

	[Fact]
	public void ContactMailOpensAMailtoWithEscapedFields() {
		Add<mono_gmail>("Mail").SendMail("contact@sales-office.example", "Jean Dupont", "jean+1@mail.fr", "Bonjour");
		Assert.Equal("mailto:contact@sales-office.example?subject=Jean%20Dupont%20vous%20contacte%20depuis%20l%27application%20mobile%20Residence%20Demo"
			+ "&body=mon%20adresse%20mail%20%3A%20jean%2B1%40mail.fr%0ABonjour", Application.openedURLs.Single());
	}

	/// <summary>
	/// Adds a T on a new object named after the type, plus an ApplyTemplateSettings carrying the
	/// requested font and colour roles. Nothing is styled until a frame runs.
	/// </summary>
	static T Styled<T>(FontType font, ColorType color) where T : Component {
		T c = Add<T>(typeof(T).Name);
		ApplyTemplateSettings apply = c.gameObject.AddComponent<ApplyTemplateSettings>();
		apply.fontType = font;
		apply.colorType = color;
		return c;
	}

	[Fact]
	public void TemplateStylesEachSupportedComponent() {
		TemplateManager t = Add<TemplateManager>("Template");
		// Pure red, green and blue make each role recognisable in the asserts. The background
		// alpha of 0.8 shows which targets keep the template alpha and which replace it.
		Color main = t.mainColor = new Color(1, 0, 0, 1), second = t.secondaryColor = new Color(0, 1, 0, 1), back = t.backgroundColor = new Color(0, 0, 1, 0.8f);
		t.boldFont = new Font();
		t.heavyFont = new Font();
		UILabel label = Styled<UILabel>(FontType.Bold, ColorType.Secondary);
		UISprite sprite = Styled<UISprite>(FontType.Regular, ColorType.Main);
		// The sprite keeps its own alpha of 0.4 and takes only RGB from the main colour, giving
		// (1, 0, 0, 0.4).
		sprite.color = new Color(1, 1, 1, 0.4f);
		Selectable selectable = Styled<Selectable>(FontType.Regular, ColorType.Background);
		UIInput input = Styled<UIInput>(FontType.Regular, ColorType.Main);
		input.gameObject.AddComponent<UISprite>();
		UIPopupList popup = Styled<UIPopupList>(FontType.Heavy, ColorType.Background);
		MeshRenderer mesh = Styled<MeshRenderer>(FontType.Regular, ColorType.Secondary);
		// The material likewise keeps alpha 0.3 and takes the secondary RGB, giving (0, 1, 0,
		// 0.3).
		mesh.material.color = new Color(1, 1, 1, 0.3f);
		UIButton onLabel = Styled<UIButton>(FontType.Regular, ColorType.Main);
		onLabel.gameObject.AddComponent<UILabel>();
		UIButton onSprite = Styled<UIButton>(FontType.Regular, ColorType.Main);
		onSprite.tweenTarget = Add<UISprite>("Target").gameObject;
		Frames(1);
		Assert.Same(t.boldFont, label.trueTypeFont);
		Assert.Equal(second, label.color);
		Assert.Equal(new Color(1, 0, 0, 0.4f), sprite.color);
		// Selectable colours use the background RGB with alpha forced: 1 when normal, 0.5 when
		// disabled.
		Assert.Equal(new Color(0, 0, 1, 1), selectable.colors.normalColor);
		Assert.Equal(new Color(0, 0, 1, 0.5f), selectable.colors.disabledColor);
		// The input uses main for text and caret and half-alpha background for selection. Its
		// sprite gets the full background colour, including the 0.8 alpha.
		Assert.Equal(new[] { main, main, new Color(0, 0, 1, 0.5f), back }, new[] { input.activeTextColor, input.caretColor, input.selectionColor, input.GetComponent<UISprite>().color });
		Assert.Equal(new[] { second, back, back }, new[] { popup.textColor, popup.backgroundColor, popup.highlightColor });
		Assert.Same(t.heavyFont, popup.trueTypeFont);
		Assert.Equal(new Color(0, 1, 0, 0.3f), mesh.material.color);
		// A button carrying a UILabel uses main for default and hover and background for pressed.
		// One whose tweenTarget is a sprite inverts that: background for default and hover, main
		// for pressed.
		Assert.Equal(new[] { main, main, back, back, back, main }, new[] { onLabel.defaultColor, onLabel.hover, onLabel.pressed, onSprite.defaultColor, onSprite.hover, onSprite.pressed });
	}

	[Fact]
	public void WithoutATemplateNothingChanges() {
		// With no TemplateManager in the scene, the label keeps Color.white even though a
		// Background role is set.
		UILabel label = Styled<UILabel>(FontType.Bold, ColorType.Background);
		Frames(1);
		Assert.Equal(Color.white, label.color);
	}

	[Fact]
	public void TweenSetUpSlidesFromWhereTheWidgetStands() {
		TweenPosition[] tweens = new TweenPosition[3];
		for (int i = 0; i < 3; i++) {
			tweens[i] = Add<TweenPosition>("Widget " + i);
			tweens[i].enabled = false;
			tweens[i].transform.localPosition = new Vector3(10, 20, 0);
		}
		tweens[0].gameObject.AddComponent<initFacadeWidgetTweener>();
		tweens[1].gameObject.AddComponent<initToolTipTweener>();
		tweens[2].gameObject.AddComponent<initToolTipTweener>().Is3DEnabled = true;
		Frames(1);
		Assert.All(tweens, t => Assert.Equal(new Vector3(10, 20, 0), t.from));
		Assert.Equal(new[] { new Vector3(-350, 20, 0), new Vector3(10, -80, 0), new Vector3(10, -130, 0) }, tweens.Select(t => t.to));
	}

	[Fact]
	public void CarDrivesItsCheckpointsSnapsToTheGroundAndSpinsItsWheels() {
		// The ground is flat at y = 0, so snapping should later bring the lifted car back to
		// height 0.
		Add<Collider>("Ground").size = new Vector3(1000, 0, 1000);
		MovingCar car = Add<MovingCar>("Car");
		car.randomOffsetSpeed = 0;
		foreach (Vector3 p in new[] { new Vector3(10, 0, 0), new Vector3(10, 0, 10) }) { GameObject c = Make("Checkpoint"); c.transform.position = p; car.Checkpoints.Add(c); }
		Spin wheel = Add<Spin>("Wheel R", car.transform);
		car.TurningWheelsR = wheel.gameObject;
		car.TurningWheelsL = Add<Spin>("Wheel L", car.transform).gameObject;
		Frames(7);
		// After 7 frames the car has covered only 0.2 to 0.45 of the way toward the first
		// checkpoint at (10, 0, 0).
		Assert.InRange(car.transform.position.x, 0.2f, 0.45f);
		Frames(60);
		// After 67 frames in total, the right wheel is expected to spin at 1.25 rotations per
		// second about x.
		Assert.Equal(1.25f, wheel.rotationsPerSecond.x, 2);
		car.transform.position += Vector3.up;
		Frames(13);
		Assert.Equal(0, car.transform.position.y, 3);
		// Once the last checkpoint at (10, 0, 10) is reached, the car must be back at the origin,
		// with Until's result lying between 0 and 3.
		Until(() => Vector3.Distance(car.transform.position, new Vector3(10, 0, 10)) < 1.1f);
		Assert.InRange(Until(() => car.transform.position.magnitude < 1e-3f), 0, 3);
	}

	[Fact]
	public void TriggerFadesWhatEntersAndRestoresWhatLeaves() {
		TriggerBloquant trigger = Add<TriggerBloquant>("Trigger");
		Material wall = Add<MeshRenderer>("Wall").material;
		Collider wallCollider = GameObject.Find("Wall").AddComponent<Collider>();
		Collider door = Add<Collider>("Door");
		Frames(1);
		trigger.gameObject.SendMessage("OnTriggerEnter", door);
		trigger.gameObject.SendMessage("OnTriggerEnter", wallCollider);
		Frames(30);
		Assert.Equal(0.5f, wall.color.a, 1);
		Assert.Same(Shader.Find("Transparent/Diffuse"), wall.shader);
		trigger.gameObject.SendMessage("OnTriggerExit", door);
		// The door is destroyed right after it exits, so the trigger has to carry on with a
		// destroyed object among its tracked entries.
		Object.Destroy(door.gameObject);
		trigger.gameObject.SendMessage("OnTriggerExit", wallCollider);
		// Restoring takes about 30 frames back to alpha 1, and the shader then returns to Diffuse.
		Assert.InRange(Until(() => wall.color.a == 1), 28, 31);
		Assert.Same(Shader.Find("Diffuse"), wall.shader);
		trigger.gameObject.SendMessage("OnTriggerEnter", wallCollider);
		Frames(10);
		// Deactivating the trigger mid-fade restores the wall at once and leaves both goIn and
		// goOut empty.
		trigger.gameObject.SetActive(false);
		Assert.Equal(1, wall.color.a);
		Assert.Same(Shader.Find("Diffuse"), wall.shader);
		Assert.Empty(trigger.goIn.Concat(trigger.goOut));
	}

	[Fact]
	public void MeshGetsABackFaceForEveryFace() {
		// A single triangle facing -z gains copies of its vertices at 3..5 and a reversed triangle
		// 3, 5, 4. The copies' normals flip to +z, as index 4 shows, so the face renders from both
		// sides.
		Mesh mesh = new Mesh { vertices = new[] { Vector3.zero, new Vector3(1, 0, 0), Vector3.up }, uv = new Vector2[3], normals = Enumerable.Repeat(new Vector3(0, 0, -1), 3).ToArray(), triangles = new[] { 0, 1, 2 } };
		Add<MeshFilter>("Panel").mesh = mesh;
		GameObject.Find("Panel").AddComponent<revertFace>();
		Frames(1);
		Assert.Equal(new[] { 0, 1, 2, 3, 5, 4 }, mesh.triangles);
		Assert.Equal(mesh.vertices.Take(3), mesh.vertices.Skip(3));
		Assert.Equal(new Vector3(0, 0, 1), mesh.normals[4]);
	}

	[Fact]
	public void ProbesFollowActivateThroughTheSubtree() {
		ProbeActivator root = Add<ProbeActivator>("Root");
		root.activate = true;
		// Activation set on the root must reach renderers on the root, a child and a grandchild.
		MeshRenderer[] renderers = { root.gameObject.AddComponent<MeshRenderer>(), Add<MeshRenderer>("Child", root.transform), Add<MeshRenderer>("Grandchild", GameObject.Find("Child").transform) };
		Frames(1);
		Assert.All(renderers, r => Assert.True(r.useLightProbes));
	}

	[Fact]
	public void PrefabRespawnsAfterItsDeadTime() {
		Transform prefab = Make("Prefab").transform;
		csPrefebMake maker = Add<csPrefebMake>("Maker");
		maker.MakePrefeb = prefab;
		maker.DeadTime = 1;
		csPrefebMake keeper = Add<csPrefebMake>("Keeper");
		keeper.MakePrefeb = prefab;
		Frames(1);
		GameObject first = maker.transform.GetChild(0).gameObject;
		Assert.Equal("Prefab(Clone)", first.name);
		// The maker's first clone is destroyed after DeadTime 1, about 60 frames, and a new clone
		// is parented under the maker one frame later.
		Assert.InRange(Until(() => !first), 59, 61);
		Frames(1);
		Assert.Equal("Prefab(Clone)", maker.transform.GetChild(0).name);
		Frames(120);
		// The keeper, whose DeadTime is left unset, still holds exactly one clone after 120
		// frames. The minus one drops the keeper's own Transform from the count.
		Assert.Equal(1, keeper.transform.GetComponentsInChildren<Transform>().Length - 1);
	}

	[Fact]
	public void AutoRotateTurnsAboutItsUpInPlace() {
		// The rotor starts one unit off under Base but ends at local zero. Sixty frames at
		// scrollSpeed 90 add 90 degrees of yaw, taken modulo 360.
		AutoRotate rotor = Add<AutoRotate>("Rotor", Make("Base").transform);
		rotor.scrollSpeed = 90;
		rotor.transform.localPosition = new Vector3(1, 0, 0);
		Frames(1);
		float start = rotor.transform.eulerAngles.y;
		Frames(60);
		Assert.Equal((start + 90) % 360, rotor.transform.eulerAngles.y, 1);
		Assert.Equal(Vector3.zero, rotor.transform.localPosition);
	}

	[Fact]
	public void RootMotionRunsForwardAtRunspeedTimes1_4() {
		RootMotionScript runner = Add<RootMotionScript>("Runner");
		// Runspeed 2 × 1.4 = 2.8. A yaw of 90 degrees turns forward onto +x, so after 60 stepped
		// frames the runner is expected at x = 2.8.
		runner.GetComponent<Animator>().SetFloat("Runspeed", 2);
		runner.transform.eulerAngles = new Vector3(0, 90, 0);
		for (int i = 0; i < 60; i++) {
			Frames(1);
			runner.gameObject.SendMessage("OnAnimatorMove");
		}
		Assert.Equal(2.8f, runner.transform.position.x, 3);
	}

	[Fact]
	public void DemoDrawsItsTextAreaCentredAcrossTheScreen() {
		// A 200-wide area is centred on an 800-wide screen at x = (800 − 200) / 2 = 300, with y 50
		// and height 30.
		Screen.width = 800;
		DemoScript demo = Add<DemoScript>("Demo");
		demo.guiSkin = new GUISkin();
		demo.gameObject.SendMessage("OnGUI");
		Assert.Equal((new Rect(300, 50, 200, 30), "Click Here", demo.guiSkin.textArea), GUI.drawn.Single());
	}
}
