// Stand-in for the Unity engine's object model (Object, GameObject, Component, Transform,
// MonoBehaviour, coroutines) and its player loop; the host drives it with new GameObject,
// AddComponent, SendMessage, Engine.Frame and Engine.Reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		internal bool destroyed;
		string objectName = "";
		public virtual string name { get { return objectName; } set { objectName = value; } }

		// A destroyed object reads as null.
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b) { return (!a && !b) || ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static Object Instantiate(Object original) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			// Awake is not called here for the copy's scripts; the next Engine.Frame calls it,
			// whereas Unity calls Awake during Instantiate on an active copy.
			GameObject copy = Copy(source, null, copies);
			copy.name = source.name + "(Clone)";
			// References to objects inside the copied hierarchy point at their copies.
			foreach (Component c in copies.Values.OfType<Component>())
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
						object value = f.GetValue(c);
						Object found;
						if (value is Object && copies.TryGetValue((Object)value, out found)) {
							f.SetValue(c, found);
						} else if (value is IList && !(value is Array)) {
							IList list = (IList)Activator.CreateInstance(value.GetType());
							foreach (object item in (IList)value) list.Add(item is Object && copies.TryGetValue((Object)item, out found) ? found : item);
							f.SetValue(c, list);
						}
					}
			return copies[original];
		}
		static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> copies) {
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.SetActive(source.activeSelf);
			copies[source] = go;
			copies[source.transform] = go.transform;
			go.transform.SetParent(parent, source.transform.position, source.transform.rotation);
			foreach (Component c in source.components.Skip(1)) {
				Component copy = c.Copy();
				copy.gameObject = go;
				go.components.Add(copy);
				copies[c] = copy;
			}
			foreach (Transform child in source.transform) Copy(child.gameObject, go.transform, copies);
			return go;
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			Object copy = Instantiate(original);
			Transform t = copy is GameObject ? ((GameObject)copy).transform : ((Component)copy).transform;
			t.position = position;
			t.rotation = rotation;
			return copy;
		}

		// Takes effect at the end of the frame, or t seconds later; the earliest schedule wins.
		public static void Destroy(Object obj, float t = 0) {
			double at = Engine.now + t, old;
			if (!Engine.doomed.TryGetValue(obj, out old) || at < old) Engine.doomed[obj] = at;
		}
		public static void DontDestroyOnLoad(Object target) {
			(target as GameObject ?? ((Component)target).gameObject).keep = true;
		}

		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type) {
			// Only components are searched, so asking for GameObject returns an empty array,
			// unlike Unity, which returns the active GameObjects.
			Component[] found = Engine.Active().SelectMany(go => go.components).Where(type.IsInstanceOfType).ToArray();
			Object[] typed = (Object[])Array.CreateInstance(type, found.Length);
			Array.Copy(found, typed, found.Length);
			return typed;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool keep;
		bool active = true;
		public string tag = "Untagged";

		public GameObject(string name) {
			this.name = name;
			components.Add(new Transform { gameObject = this });
			Engine.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value) {
			// Deactivating calls OnDisable, but activating calls no OnEnable here, unlike Unity,
			// which calls OnEnable on scripts that become active.
			MonoBehaviour[] disabled = value || !activeInHierarchy ? new MonoBehaviour[0] : GetComponentsInChildren<MonoBehaviour>();
			active = value;
			foreach (MonoBehaviour b in disabled) if (b.enabled && b.awoken) Engine.Call(b, "OnDisable");
		}

		// As the inspector leaves it: null public string and List fields are made empty.
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		internal Component AddComponent(Type type) {
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (!components.Any(r.type.IsInstanceOfType)) AddComponent(r.type);
			// Awake waits for the next Engine.Frame, whereas Unity calls it inside AddComponent
			// when the object is active.
			Component c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
				if (f.GetValue(c) == null && f.FieldType == typeof(string)) f.SetValue(c, "");
				else if (f.GetValue(c) == null && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		// As in the engine, a destroyed object's members can't be used.
		public T[] GetComponentsInChildren<T>() {
			if (destroyed) throw new NullReferenceException(name + " was destroyed");
			return Tree().Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).ToArray();
		}
		internal IEnumerable<GameObject> Tree() {
			return new[] { this }.Concat(transform.children.SelectMany(t => t.gameObject.Tree()));
		}

		/// <summary>
		/// Only the name is matched, so a path like a/b finds only an object literally named that,
		/// whereas Unity's Find also walks a slash-separated path.
		/// </summary>
		public static GameObject Find(string name) { return Engine.Active().FirstOrDefault(go => go.name == name); }
		/// <summary>
		/// A tag that no object uses gives an empty array here, while Unity throws for a tag that
		/// is not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Active().Where(go => go.tag == tag).ToArray(); }

		// How the host delivers a message: every script of this object that has the method gets it.
		public void SendMessage(string methodName, params object[] args) {
			// A method that no script has is skipped silently, while Unity's SendMessage by
			// default logs an error when nothing receives it.
			foreach (MonoBehaviour b in GetComponents<MonoBehaviour>()) Engine.Call(b, methodName, args);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
		/// <summary>
		/// MemberwiseClone copies every field, private and non-serialized ones too, whereas Unity's
		/// Instantiate copies only serialized fields.
		/// </summary>
		internal virtual Component Copy() { return (Component)MemberwiseClone(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		internal List<Coroutine> routines = new List<Coroutine>();

		// Runs to the first yield at once.
		public Coroutine StartCoroutine(IEnumerator routine) {
			// This starts even on an inactive object, where Unity refuses with an error; later
			// steps here still wait for the object to be active.
			Coroutine c = new Coroutine { routine = routine };
			routines.Add(c);
			Engine.Step(this, c);
			return c;
		}
		public void StopAllCoroutines() { routines.Clear(); }
		public static void print(object message) { Debug.Log(message); }
		internal override Component Copy() {
			MonoBehaviour b = (MonoBehaviour)base.Copy();
			b.awoken = b.started = false;
			b.routines = new List<Coroutine>();
			return b;
		}
	}

	public sealed class Coroutine {
		internal IEnumerator routine;
		internal double wakeAt;
		internal int frame;
	}

	public sealed class WaitForSeconds {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component, IEnumerable {
		Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		Quaternion localRotation = Quaternion.identity;

		public Transform parent {
			get { return parentTransform; }
			set { SetParent(value, position, rotation); }
		}
		// Attaches to p and gives this transform the world pose (pos, rot).
		internal void SetParent(Transform p, Vector3 pos, Quaternion rot) {
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = p;
			if (p != null) p.children.Add(this);
			position = pos;
			rotation = rot;
		}
		public Vector3 position {
			get { return parent == null ? localPosition : parent.position + parent.rotation * localPosition; }
			set { localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position); }
		}
		public Quaternion rotation {
			get { return parent == null ? localRotation : parent.rotation * localRotation; }
			set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 localEulerAngles { get { return localRotation.eulerAngles; } set { localRotation = Quaternion.Euler(value); } }
		public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }
		public Vector3 up { get { return rotation * new Vector3(0, 1, 0); } }
		public Vector3 right { get { return rotation * new Vector3(1, 0, 0); } }

		public void RotateAround(Vector3 point, Vector3 axis, float angle) {
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}
		public void Translate(Vector3 translation) { position = position + rotation * translation; }
		public void LookAt(Vector3 worldPosition) { rotation = Quaternion.LookRotation(worldPosition - position); }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	// The host's side of the player loop.
	public static class Engine {
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly Dictionary<Object, double> doomed = new Dictionary<Object, double>();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		internal static double now, fixedNow;
		internal static int frameCount;

		// One frame: Awake, Start, FixedUpdate per whole fixed step, Update, coroutines, LateUpdate, then destroys.
		public static void Frame(float deltaTime = 1 / 60f) {
			frameCount++;
			Time.deltaTime = deltaTime;
			now += deltaTime;
			ApplyDestroys();
			foreach (AsyncOperation op in loads.ToArray()) op.Step();
			foreach (MonoBehaviour b in Live()) if (!b.awoken && b) { b.awoken = true; Call(b, "Awake"); }
			foreach (MonoBehaviour b in Live()) if (!b.started && Runs(b)) {
				b.started = true;
				IEnumerator routine = Call(b, "Start") as IEnumerator;
				if (routine != null) b.StartCoroutine(routine);
			}
			while (fixedNow + Time.fixedDeltaTime <= now + 1e-6) {
				fixedNow += Time.fixedDeltaTime;
				Run("FixedUpdate");
			}
			Run("Update");
			foreach (MonoBehaviour b in Live())
				foreach (Coroutine c in b.routines.ToArray())
					if (b && b.gameObject.activeInHierarchy && b.routines.Contains(c) && c.frame < frameCount && now >= c.wakeAt) Step(b, c);
			Run("LateUpdate");
			ApplyDestroys();
			Input.keysDown.Clear();
		}

		// Between tests: the scene, the clock, the input, the screen and what the device did start anew.
		public static void Reset() {
			foreach (GameObject go in objects) {
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			doomed.Clear();
			loads.Clear();
			now = fixedNow = 0;
			frameCount = 0;
			Input.Reset();
			Screen.width = 1024;
			Screen.height = 768;
			Application.Reset();
			GUI.drawn.Clear();
			UI.Selectable.selected = null;
		}

		internal static GameObject[] Active() { return objects.Where(go => !go.destroyed && go.activeInHierarchy).ToArray(); }
		static MonoBehaviour[] Live() { return Active().SelectMany(go => go.components.OfType<MonoBehaviour>()).ToArray(); }
		static bool Runs(MonoBehaviour b) { return b && b.enabled && b.gameObject.activeInHierarchy; }
		static void Run(string message) {
			foreach (MonoBehaviour b in Live()) if (b.started && Runs(b)) Call(b, message);
		}

		// Calls the named method if the script has it; as in the engine, an exception is logged and the frame goes on.
		internal static object Call(MonoBehaviour b, string name, params object[] args) {
			MethodInfo m = null;
			for (Type t = b.GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= args.Length)
					.OrderByDescending(x => x.GetParameters().Length).FirstOrDefault();
			if (m == null) return null;
			try {
				return m.Invoke(b, args.Take(m.GetParameters().Length).ToArray());
			} catch (TargetInvocationException e) {
				Debug.Log(e.InnerException);
				return null;
			}
		}

		internal static void Step(MonoBehaviour b, Coroutine c) {
			bool more;
			try {
				more = c.routine.MoveNext();
			} catch (Exception e) {
				Debug.Log(e);
				more = false;
			}
			if (!more) {
				b.routines.Remove(c);
				return;
			}
			// Only WaitForSeconds delays; any other yielded value, a nested Coroutine included,
			// resumes next frame, whereas Unity waits for a nested coroutine to finish.
			WaitForSeconds wait = c.routine.Current as WaitForSeconds;
			c.frame = frameCount;
			c.wakeAt = wait == null ? 0 : now + wait.seconds;
		}

		static void ApplyDestroys() {
			foreach (KeyValuePair<Object, double> d in doomed.Where(d => d.Value <= now).ToArray()) {
				doomed.Remove(d.Key);
				Kill(d.Key);
			}
		}

		internal static void Kill(Object o) {
			if (!o) return;
			GameObject go = o as GameObject;
			Component component = o as Component;
			if (go != null) {
				// Scripts get OnDisable through SetActive, but OnDestroy is never called here,
				// unlike Unity.
				go.SetActive(false);
				foreach (GameObject g in go.Tree().ToArray()) {
					g.destroyed = true;
					objects.Remove(g);
					foreach (Component c in g.components) c.destroyed = true;
				}
				go.transform.parent = null;
			} else if (component != null) {
				component.gameObject.components.Remove(component);
			}
			o.destroyed = true;
		}
	}
}
