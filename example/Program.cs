// The start: plays the Unity host for the sales-plan scene through the engine stand-in. It builds the
// scene, runs frames, types the password and the lot code, asks for the lot's PDF sheet, and prints
// what a user would see.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static class Program {

	/// <summary>
	/// The tag is set before parenting, and the parent setter keeps the world pose, so a new object
	/// at the origin stays at the world origin under any parent.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, string tag = "Untagged") {
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.transform.parent = parent;
		return go;
	}

	/// <summary>
	/// The prompt goes into a child label, and Main later prints this label's text as what the lock
	/// and the search say.
	/// </summary>
	static UIInput Input(string name, string prompt) {
		UIInput input = Make(name).AddComponent<UIInput>();
		input.label = Make(name + " label", input.transform).AddComponent<UILabel>();
		input.label.text = prompt;
		return input;
	}

	/// <summary>
	/// Each frame advances the clock by the default 1/60 s, so 120 frames cover two seconds.
	/// </summary>
	static void Frames(int count) {
		for (int i = 0; i < count; i++) Engine.Frame();
	}

	static void Main(string[] args) {
		// A missing argument becomes an empty password or an empty lot code.
		string password = args.Length > 0 ? args[0] : "", code = args.Length > 1 ? args[1] : "";

		// The level manager, its type toggles and its tooltip.
		GameObject managerObject = Make("LevelManager");
		LevelManager manager = managerObject.AddComponent<LevelManager>();
		manager.levelList.AddRange(new[] { "Plan de masse", "RDC", "R+1" });
		// Enumerable.Range(1, 5) yields 1 to 5, so toggles[0] is Toggle T1 and toggles[4] is
		// Toggle T5.
		UIToggle[] toggles = Enumerable.Range(1, 5).Select(i => Make("Toggle T" + i).AddComponent<UIToggle>()).ToArray();
		manager.ToggleT1 = toggles[0];
		manager.ToggleT2 = toggles[1];
		manager.ToggleT3 = toggles[2];
		manager.ToggleT4 = toggles[3];
		manager.ToggleT5 = toggles[4];
		GameObject tooltip = Make("Tooltip");
		manager.tweenTooltip = tooltip.AddComponent<TweenPosition>();
		// Disabled so the tween does not advance until something plays it; Main reads a
		// tweenFactor of 1 as the tooltip being open.
		manager.tweenTooltip.enabled = false;
		manager.tweenTooltip.to = new Vector3(0, -100, 0);
		manager.appartLabel = Make("Tooltip label", tooltip.transform).AddComponent<UILabel>();

		// The plan: its levels and their lots, Unity UI buttons.
		GameObject plan = Make("Plan de vente");
		GameObject legend = Make("Legende");
		// Each level object is named and tagged with its level, so the lots below find their
		// parent with GameObject.Find, and the final report can tell which levels are active.
		foreach (string level in manager.levelList) Make(level, plan.transform, level);
		// Each entry is name, level, apartment type and x, so F11 goes under R+1 with type 3 at
		// (10, 0, 5).
		foreach (string[] lot in new[] { new[] { "F01", "RDC", "2", "-10" }, new[] { "F11", "R+1", "3", "10" }, new[] { "F12", "R+1", "4", "0" } }) {
			GameObject go = Make(lot[0], GameObject.Find(lot[1]).transform);
			// This is set after parenting, so (x, 0, 5) is a world position whatever the level's
			// pose.
			go.transform.position = new Vector3(float.Parse(lot[3]), 0, 5);
			go.AddComponent<Button>();
			go.AddComponent<MessageSender>().SendMessageTo = managerObject;
			go.AddComponent<AppartType>().appartType = int.Parse(lot[2]);
		}

		// The search and the lock.
		UIInput searchInput = Input("Recherche", "Recherche...");
		RecherchePlanDeVente search = searchInput.gameObject.AddComponent<RecherchePlanDeVente>();
		search.levelManager = managerObject;
		search.popuplistLabel = Make("Niveau").AddComponent<UILabel>();
		UIInput lockInput = Input("Verrou", "Mot de passe");
		LockPlanDeVente lockPlan = lockInput.gameObject.AddComponent<LockPlanDeVente>();
		lockPlan.planDeVente = plan;
		lockPlan.legende = legend;
		lockPlan.recherche = searchInput.gameObject;

		// The turntable: its two players, the camera round NGUIcamParent and the drag surface.
		FakeOrbitController turntable = Make("Turntable").AddComponent<FakeOrbitController>();
		turntable.movieplayer = Make("Movie").AddComponent<MoviePlayer>();
		turntable.movieplayer.gameObject.AddComponent<MeshRenderer>();
		turntable.movieplayerHD = Make("Movie HD").AddComponent<MoviePlayer>();
		turntable.movieplayerHD.gameObject.AddComponent<MeshRenderer>();
		turntable.tagTransform = Make("Tag").transform;
		turntable.dummyTransform = Make("Dummy").transform;
		turntable.NGUIcamParent = Make("Camera parent").transform;
		// The turntable camera sits 10 units behind its parent on z.
		Make("Turntable camera", turntable.NGUIcamParent).AddComponent<Camera>().transform.position = new Vector3(0, 0, -10);
		GameObject drag = Make("Drag surface");
		drag.AddComponent<Collider>();
		drag.AddComponent<MyOnInputDrag>().controller = turntable;

		// The first of these frames runs Awake and Start on the scripts built above, so the lock
		// state printed next is the one they set.
		Frames(3);
		System.Console.WriteLine("Plan, legend and search: " + Shown(plan) + ", " + Shown(legend) + ", " + Shown(searchInput.gameObject));

		lockInput.value = password;
		// CheckPass reads the value that was just written to the lock input.
		lockPlan.CheckPass();
		Frames(2);
		// A destroyed UIInput reads as false, so the lock's message prints only while its input
		// still exists.
		if (lockInput) System.Console.WriteLine("Lock says: " + lockInput.label.text);
		System.Console.WriteLine("Plan, legend and search: " + Shown(plan) + ", " + Shown(legend) + ", " + Shown(searchInput.gameObject));
		// Without an active search field there is no lot to look up, so the run ends here.
		if (!searchInput.gameObject.activeInHierarchy) return;

		searchInput.value = code;
		search.SearchPlanDevente();
		// 120 frames at 1/60 s give tweens and coroutines two seconds to run.
		Frames(120);
		// GameObject.Find sees only active objects, so this lists the levels that are left
		// visible.
		System.Console.WriteLine("Level shown: " + string.Join(", ", manager.levelList.Where(l => GameObject.Find(l))));
		System.Console.WriteLine("Search says: " + searchInput.label.text + "; level list reads " + search.popuplistLabel.text);
		// A factor of exactly 1 is the forward end of the tween.
		System.Console.WriteLine("Tooltip: " + manager.appartLabel.text + (manager.tweenTooltip.tweenFactor == 1 ? " (open)" : " (closed)"));
		System.Console.WriteLine("Selected lot: " + (Selectable.selected ? Selectable.selected.name : "none"));
		// The suffix shows when the HD player's renderer is enabled.
		System.Console.WriteLine("Turntable frame: " + turntable.movieplayer.videoFrame + (turntable.movieplayerHD.GetComponent<Renderer>().enabled ? " (HD)" : ""));

		manager.ShowPDF();
	}

	static string Shown(GameObject go) { return go.activeSelf ? "shown" : "hidden"; }
}
