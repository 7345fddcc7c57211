/*
 * Exercises scene navigation through Application's scene builders, covering the manager with its
 * menu, the Fade and Loading prefabs, agents that forward to the manager, bubble scenes, the
 * splash screen and the scroll menu. Each test registers its scenes as lambdas in
 * Application.scenes, then checks a load through the objects those lambdas made or through
 * loadedLevelName. Timing is counted in frames at the default 1/60 s, so 30 frames are half a
 * second.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class NavigationTests : Host {

	/// <summary>
	/// Builds a manager with a Menu child holding a UIPanel, and a ScrollMenuManager whose
	/// background is Background; one frame lets them initialise.
	/// </summary>
	static SceneManager Manager() {
		SceneManager sm = Add<SceneManager>("SceneManager");
		GameObject menu = Make("Menu", sm.transform);
		menu.AddComponent<UIPanel>();
		menu.AddComponent<ScrollMenuManager>().bg = Make("Background", menu.transform);
		Frames(1);
		return sm;
	}

	[Fact]
	public void FadeLoadsTheSceneBehindItAndGoes() {
		SceneManager sm = Manager();
		// Loading Hall first gives previousScene a value to check after the fade.
		Application.LoadLevel("Hall");
		Application.scenes["A"] = () => Make("A thing");
		sm.LoadSceneWithFade("A", new Color());
		// The fade sprite is expected to start white even though the colour passed is all zeros.
		UISprite sprite = GameObject.Find("Fade(Clone)").GetComponentInChildren<UISprite>();
		Assert.Equal(Color.white, sprite.color);
		Frames(30);
		// Half way through a 60-frame fade-in, alpha is near 0.5.
		Assert.InRange(sprite.color.a, 0.45f, 0.55f);
		// A second request during the fade is expected to be ignored, so A still loads about 30
		// frames later.
		sm.LoadScene("B");
		Assert.InRange(Until(() => Application.loadedLevelName == "A"), 29, 32);
		Assert.True(GameObject.Find("A thing"));
		Assert.Equal("Hall", sm.previousScene);
		// The sprite then fades out over about 60 frames and is destroyed, while the manager
		// survives the load.
		Assert.InRange(Until(() => !sprite), 59, 62);
		Assert.True(sm);

		// Escape is expected to lead back to FirstScene; the menu background reappears only one
		// frame after that load.
		Input.keysDown.Add(KeyCode.Escape);
		Until(() => Application.loadedLevelName == "FirstScene");
		Assert.False(GameObject.Find("Background"));
		Frames(1);
		Assert.True(GameObject.Find("Background"));
	}

	[Fact]
	public void LoadingBarFillsHalfThenFollowsTheLoad() {
		SceneManager sm = Manager();
		// With waitOffset 1, the bar is expected to be a quarter full after 15 frames.
		sm.waitOffset = 1;
		sm.LoadSceneWithFade("C", Color.white, true);
		Until(() => GameObject.Find("Loading(Clone)"));
		UIProgressBar bar = GameObject.Find("Loading(Clone)").GetComponentInChildren<UIProgressBar>();
		Frames(15);
		Assert.Equal(0.25f, bar.value, 2);
		List<float> values = new List<float>();
		for (; bar; Frames(1)) values.Add(bar.value);
		// Past 0.5 the values should run 0.55, 0.60 up to 1.00, one per frame: AsyncOperation's
		// progress of 0.1 to 0.9 and then 1 fills the bar's second half as 0.5 + progress/2.
		Assert.Equal(Enumerable.Range(11, 10).Select(i => i / 20f), values.Where(v => v > 0.5f).Select(v => (float)System.Math.Round(v, 2)));
		Assert.Equal("C", Application.loadedLevelName);
	}

	[Fact]
	public void AgentForwardsToTheOneManagerAndDoesNothingWithoutOne() {
		// With no manager in the scene, each agent call is expected to do nothing: no load, no URL
		// and no fade.
		SceneManagerAgent lone = Add<SceneManagerAgent>("Lone agent");
		Frames(1);
		lone.LoadScene("X");
		lone.MyOpenURL("http://lone");
		lone.LoadSceneWithFade("X", Color.white);
		Frames(1);
		Assert.Equal("", Application.loadedLevelName);
		Assert.Empty(Application.openedURLs);
		Assert.False(GameObject.Find("Fade(Clone)"));

		SceneManager sm = Manager();
		sm.previousScene = "Before";
		// A second manager is expected to destroy itself, leaving the first as the one that agents
		// reach.
		SceneManager second = Manager();
		Assert.False(second);
		SceneManagerAgent agent = Add<SceneManagerAgent>("Agent");
		Frames(1);
		Assert.Equal("Before", agent.previousScene);
		agent.MyOpenURL("http://site");
		sm.OpenPlaquette();
		Frames(1);
		// OpenPlaquette is expected to open the pdf in StreamingAssets as a file URL, after the
		// agent's URL.
		Assert.Equal(new[] { "http://site", "file://" + Application.streamingAssetsPath + "/pdf.pdf" }, Application.openedURLs);
		agent.LoadSceneWithFade("X", Color.white);
		Assert.True(GameObject.Find("Fade(Clone)"));
		Until(() => Application.loadedLevelName == "X");
		// The agent belonged to the old scene and is gone after the load, so a new one takes the
		// next calls.
		Assert.False(agent);
		agent = Add<SceneManagerAgent>("Agent");
		Until(() => !GameObject.Find("Fade(Clone)"));
		agent.LoadScene("D");
		// LoadScene loads at once, without a fade, and previousScene records X.
		Assert.Equal("D", Application.loadedLevelName);
		Assert.Equal("X", sm.previousScene);
		sm.Quit();
		Assert.True(Application.quit);
	}

	[Fact]
	public void BubbleLevelShowsItsTextureAndTheGalleryTurnsTheCameraFlat() {
		SceneManager sm = Manager();
		sm.waitOffset = 1;
		Application.LoadLevel("Salon");
		Application.scenes["Bubbles"] = () => {
			Add<BubbleManager>("Bubbles").bubbleRenderer = Add<MeshRenderer>("Bubble");
			foreach (string n in new[] { "BubbleGallery", "Salon", "Cuisine" }) Make(n).tag = "MetaBulle";
			Camera cam = Add<Camera>("Free camera");
			cam.fieldOfView = 30;
			cam.transform.eulerAngles = new Vector3(20, 40, 0);
			cam.gameObject.AddComponent<CameraFreeMove>().IsGyroEnabled = true;
		};
		SceneManagerAgent agent = Add<SceneManagerAgent>("Agent");
		Frames(1);
		// This asks for the bubble scene with the loading bar and BubbleGallery as the bubble;
		// with waitOffset 1 the bar is again at 0.25, here after 30 frames.
		agent.LoadSceneWithFadeAndBubbleIndex("Bubbles", Color.white, "BubbleGallery", true);
		Until(() => GameObject.Find("Loading(Clone)"));
		UIProgressBar bar = GameObject.Find("Loading(Clone)").GetComponentInChildren<UIProgressBar>();
		Frames(30);
		Assert.Equal(0.25f, bar.value, 2);
		Until(() => !bar);
		// After the load, the bubble renderer shows the texture named after the bubble, and only
		// that MetaBulle object remains.
		Assert.Equal("BubbleGallery", Object.FindObjectOfType<BubbleManager>().bubbleRenderer.material.mainTexture.name);
		Assert.Equal(new[] { "BubbleGallery" }, GameObject.FindGameObjectsWithTag("MetaBulle").Select(go => go.name));
		Frames(60);
		CameraFreeMove free = Object.FindObjectOfType<CameraFreeMove>();
		// The gallery bubble is expected to make the camera orthographic with size 25, reset its
		// field of view to 60, turn off the gyro and level its pitch while keeping its yaw of 40.
		Assert.True(free.camera.orthographic);
		Assert.Equal(25, free.camera.orthographicSize);
		Assert.Equal(60, free.camera.fieldOfView, 2);
		Assert.False(free.IsGyroEnabled);
		Assert.Equal(new Vector3(0, 40, 0), free.transform.eulerAngles);
	}

	[Fact]
	public void BubbleWithoutTheLoadingBarShowsThePreviousLevelsMetaBulleToo() {
		SceneManager sm = Manager();
		Application.LoadLevel("Salon");
		Application.scenes["Bubbles"] = () => {
			Add<BubbleManager>("Bubbles").bubbleRenderer = Add<MeshRenderer>("Bubble");
			foreach (string n in new[] { "BubbleGallery", "Salon", "Cuisine" }) Make(n).tag = "MetaBulle";
		};
		// Without the loading bar, the previous level's MetaBulle (Salon) is kept beside the
		// chosen one, and no texture is set.
		sm.LoadSceneWithFadeAndBubbleIndex("Bubbles", Color.white, "Cuisine");
		Until(() => GameObject.FindGameObjectsWithTag("MetaBulle").Length == 2);
		Assert.Equal(new[] { "Salon", "Cuisine" }, GameObject.FindGameObjectsWithTag("MetaBulle").Select(go => go.name));
		Assert.Null(Object.FindObjectOfType<BubbleManager>().bubbleRenderer.material.mainTexture);
	}

	[Fact]
	public void SplashFadesToWhiteLoadsAndFadesBack() {
		Application.scenes["Menu"] = () => Make("Menu thing");
		LoadSceneAfterTime splash = Add<LoadSceneAfterTime>("Splash");
		splash.nameScene = "Menu";
		splash.time = 2;
		splash.fade = true;
		// With time 2, the fade appears after 120 frames.
		Assert.InRange(Until(() => GameObject.Find("Fade(Clone)")), 120, 122);
		UISprite sprite = GameObject.Find("Fade(Clone)").GetComponentInChildren<UISprite>();
		Until(() => Application.loadedLevelName == "Menu");
		// At the load the fade is fully opaque white, and the splash object lives until the fade
		// is gone.
		Assert.Equal(1, sprite.color.a, 2);
		Assert.Equal(1, sprite.color.g);
		Assert.True(splash);
		Until(() => !sprite);
		Assert.False(splash);
		Assert.True(GameObject.Find("Menu thing"));
	}

	[Fact]
	public void SplashWithoutFadeLoadsAtOnceAfterItsTime() {
		LoadSceneAfterTime splash = Add<LoadSceneAfterTime>("Splash");
		splash.nameScene = "Menu";
		splash.time = 0.5f;
		// Without a fade, the load comes at the set time: 0.5 s is 30 frames.
		Assert.InRange(Until(() => Application.loadedLevelName == "Menu"), 30, 32);
		Assert.False(GameObject.Find("Fade(Clone)"));
	}

	[Fact]
	public void ScrollMenuOpensAndClosesWithItsSpring() {
		ScrollMenuManager menu = Add<ScrollMenuManager>("Menu");
		UIPanel panel = menu.gameObject.AddComponent<UIPanel>();
		TweenPosition tween = Add<TweenPosition>("Item", menu.transform);
		tween.to = new Vector3(0, 50, 0);
		tween.enabled = false;
		Rigidbody sphere = Add<Rigidbody>("Ball", menu.transform);
		sphere.tag = "Sphere";
		sphere.isKinematic = true;
		Rigidbody box = Add<Rigidbody>("Box", menu.transform);
		box.isKinematic = true;
		// The SpringPanel is expected to be added between the fifth and seventh frames.
		Frames(5);
		Assert.False(menu.GetComponent<SpringPanel>());
		Frames(2);
		Assert.True(menu.GetComponent<SpringPanel>());

		// Opening springs the menu to x 250, the panel's clip offset follows to -250, and only the
		// object tagged Sphere stops being kinematic.
		menu.OpenMenu();
		Until(() => !menu.GetComponent<SpringPanel>().enabled);
		Assert.Equal(250, menu.transform.localPosition.x, 3);
		Assert.Equal(-250, panel.clipOffset.x, 3);
		Assert.True(menu.bIsOpen);
		Assert.False(sphere.isKinematic);
		Assert.True(box.isKinematic);
		// 61 frames let the item's tween reach its to position.
		Frames(61);
		Assert.Equal(new Vector3(0, 50, 0), tween.transform.localPosition);

		// Closing is expected to put the item back and make the sphere kinematic again, at y 768
		// and a whole-number x between -20 and 19.
		menu.ToggleMenu();
		Until(() => !menu.GetComponent<SpringPanel>().enabled);
		Frames(1);
		Assert.False(menu.bIsOpen);
		Assert.Equal(Vector3.zero, tween.transform.localPosition);
		Assert.True(sphere.isKinematic);
		Assert.Equal(768, sphere.transform.localPosition.y);
		Assert.InRange(sphere.transform.localPosition.x, -20, 19);
		Assert.Equal(System.Math.Floor(sphere.transform.localPosition.x), sphere.transform.localPosition.x);

		// Setting a clip offset of -5 directly is enough for the menu to count as open on the next
		// frame.
		panel.clipOffset = new Vector2(-5, 0);
		Frames(1);
		Assert.True(menu.bIsOpen);
	}
}
