// Stand-in for the Unity engine's runtime services: Time, Screen, Input, Application (scenes, URLs,
// quit), AsyncOperation, Resources, Debug and WWW; the host sets the input, the screen and the
// platform, registers scene builders and reads what the device was asked to do.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;

namespace UnityEngine {

	public static class Time {
		public static float deltaTime;
		public static float fixedDeltaTime = 0.02f;
		public static float time { get { return (float)Engine.now; } }
	}

	public static class Screen {
		public static int width = 1024, height = 768;
	}

	public enum KeyCode { Escape }

	public enum RuntimePlatform { WindowsPlayer, Android, IPhonePlayer }

	public struct Touch {
		public Vector2 position, deltaPosition;
		public float deltaTime;
		public int tapCount;
	}

	public class Gyroscope {
		public Quaternion attitude = Quaternion.identity;
	}

	public static class Input {
		public static Touch[] touches = new Touch[0];
		public static readonly bool[] mouseButtons = new bool[3];
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		// Keys pressed this frame; the frame step clears them.
		public static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static Vector2 mouseScrollDelta;
		public static Gyroscope gyro = new Gyroscope();

		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
		public static bool GetMouseButton(int button) { return mouseButtons[button]; }
		public static float GetAxis(string axisName) { float value; axes.TryGetValue(axisName, out value); return value; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		internal static void Reset() {
			touches = new Touch[0];
			Array.Clear(mouseButtons, 0, mouseButtons.Length);
			axes.Clear();
			keysDown.Clear();
			mouseScrollDelta = new Vector2(0, 0);
			gyro = new Gyroscope();
		}
	}

	public static class Application {
		public static RuntimePlatform platform;
		public static int targetFrameRate;
		public static string streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
		public static string loadedLevelName;
		// The host's scene builders, by level name.
		public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		// What the device was asked to open, and whether it was asked to quit.
		public static readonly List<string> openedURLs = new List<string>();
		public static bool quit;

		public static void OpenURL(string url) {
			Debug.Log("Open URL: " + url);
			openedURLs.Add(url);
		}
		public static void Quit() {
			Debug.Log("Quit");
			quit = true;
		}

		// The old scene's root objects go, but for those kept by DontDestroyOnLoad; then the new one is built.
		public static void LoadLevel(string name) {
			foreach (GameObject go in Engine.objects.Where(go => go.transform.parent == null && !go.keep).ToArray()) Engine.Kill(go);
			loadedLevelName = name;
			Action build;
			if (scenes.TryGetValue(name, out build)) build();
		}
		public static AsyncOperation LoadLevelAsync(string name) {
			AsyncOperation op = new AsyncOperation(name);
			Engine.loads.Add(op);
			return op;
		}

		internal static void Reset() {
			platform = RuntimePlatform.WindowsPlayer;
			targetFrameRate = -1;
			loadedLevelName = "";
			scenes.Clear();
			openedURLs.Clear();
			quit = false;
		}
	}

	// Progress rises by 0.1 a frame up to 0.9 and holds there until allowSceneActivation; the next frame loads the level.
	public class AsyncOperation {
		readonly string level;
		int steps;
		public bool allowSceneActivation = true;
		public bool isDone { get; private set; }
		public float progress { get; private set; }

		internal AsyncOperation(string level) { this.level = level; }
		internal void Step() {
			if (progress >= 0.9f && allowSceneActivation) {
				Engine.loads.Remove(this);
				Application.LoadLevel(level);
				progress = 1;
				isDone = true;
			} else {
				progress = Math.Min(++steps, 9) / 10f;
			}
		}
	}

	// Reads src/Resources, copied beside the program: path.png is a Texture, path.prefab a GameObject
	// kept out of the scene, one line an object: its path, then its components' type names.
	public static class Resources {
		public static Object Load(string path) {
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (File.Exists(file + ".png")) return new Texture { name = path };
			if (!File.Exists(file + ".prefab")) return null;
			Dictionary<string, GameObject> made = new Dictionary<string, GameObject>();
			foreach (string line in File.ReadAllLines(file + ".prefab")) {
				string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0) continue;
				int slash = words[0].LastIndexOf('/');
				GameObject go = new GameObject(words[0].Substring(slash + 1));
				Engine.objects.Remove(go);
				if (slash >= 0) go.transform.parent = made[words[0].Substring(0, slash)].transform;
				made[words[0]] = go;
				foreach (string typeName in words.Skip(1))
					go.AddComponent(new[] { "Assembly-CSharp", "Plugins", "UnityEngine" }.Select(a => Type.GetType(typeName + ", " + a)).First(t => t != null));
			}
			return made.Values.FirstOrDefault();
		}
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public class WWW {
		// The framework's URL encoding: spaces become '+'.
		public static string EscapeURL(string s) { return WebUtility.UrlEncode(s); }
	}
}
