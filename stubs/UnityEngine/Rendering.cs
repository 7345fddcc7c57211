// Stand-in for the Unity engine's rendering, GUI, animation and physics types, and its attributes.
// Nothing is drawn: cameras keep their projection, GUI text is printed and kept for the host.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Texture : Object { }

	public class Font : Object { }

	public class Shader : Object {
		static readonly Dictionary<string, Shader> found = new Dictionary<string, Shader>();
		public static Shader Find(string name) {
			Shader s;
			if (!found.TryGetValue(name, out s)) found[name] = s = new Shader { name = name };
			return s;
		}
	}

	public class Material : Object {
		public Shader shader;
		public Color color = Color.white;
		public Texture mainTexture;
	}

	public class Renderer : Component {
		public bool enabled = true;
		Material own;
		public Material material { get { return own ?? (own = new Material()); } set { own = value; } }
	}

	public class MeshRenderer : Renderer {
		public bool useLightProbes;
	}

	// The arrays are handed out and taken in as copies.
	public class Mesh : Object {
		Vector3[] v = new Vector3[0], n = new Vector3[0];
		Vector2[] u = new Vector2[0];
		int[] t = new int[0];
		public Vector3[] vertices { get { return (Vector3[])v.Clone(); } set { v = (Vector3[])value.Clone(); } }
		public Vector3[] normals { get { return (Vector3[])n.Clone(); } set { n = (Vector3[])value.Clone(); } }
		public Vector2[] uv { get { return (Vector2[])u.Clone(); } set { u = (Vector2[])value.Clone(); } }
		public int[] triangles { get { return (int[])t.Clone(); } set { t = (int[])value.Clone(); } }
	}

	public class MeshFilter : Component {
		public Mesh mesh;
	}

	public class Camera : Behaviour {
		public Rect rect = new Rect(0, 0, 1, 1);
		public float fieldOfView = 60;
		public bool orthographic;
		public float orthographicSize = 5;
		Matrix4x4? projection;

		// The first active camera tagged "MainCamera".
		public static Camera main {
			get { return Engine.Active().Where(go => go.tag == "MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled); }
		}

		// Until set, a perspective from fieldOfView and the aspect of the screen times rect.
		public Matrix4x4 projectionMatrix {
			get {
				if (projection != null) return projection.Value;
				float aspect = Screen.width * rect.width / (Screen.height * rect.height);
				float f = 1 / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2), near = 0.3f, far = 1000;
				Matrix4x4 m = new Matrix4x4();
				m[0, 0] = f / aspect;
				m[1, 1] = f;
				m[2, 2] = -(far + near) / (far - near);
				m[2, 3] = -2 * far * near / (far - near);
				m[3, 2] = -1;
				return m;
			}
			set { projection = value; }
		}
		public void ResetProjectionMatrix() { projection = null; }
	}

	public class Animator : Behaviour {
		readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public float GetFloat(string name) { float value; floats.TryGetValue(name, out value); return value; }
		public void SetFloat(string name, float value) { floats[name] = value; }
	}

	public class GUIStyle { }

	public class GUISkin : Object {
		public GUIStyle textArea = new GUIStyle();
	}

	public static class GUI {
		// What was drawn, for the host.
		public static readonly List<(Rect position, string text, GUIStyle style)> drawn = new List<(Rect, string, GUIStyle)>();
		public static string TextArea(Rect position, string text, GUIStyle style) {
			Debug.Log("GUI text area at (" + position.x + ", " + position.y + ") " + position.width + " x " + position.height + ": " + text);
			drawn.Add((position, text, style));
			return text;
		}
	}

	// A box aligned with the world axes, size wide, about its object's position; a ground plane is a wide flat box.
	public class Collider : Component {
		public Vector3 size = new Vector3(1, 1, 1);

		// Distance along the ray to the box, or -1.
		internal float Cast(Vector3 origin, Vector3 direction) {
			Vector3 c = transform.position;
			float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
			float[] lo = { c.x - size.x / 2, c.y - size.y / 2, c.z - size.z / 2 }, hi = { c.x + size.x / 2, c.y + size.y / 2, c.z + size.z / 2 };
			float near = 0, far = float.MaxValue;
			for (int i = 0; i < 3; i++) {
				if (d[i] == 0) {
					if (o[i] < lo[i] || o[i] > hi[i]) return -1;
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				near = Math.Max(near, Math.Min(t1, t2));
				far = Math.Min(far, Math.Max(t1, t2));
			}
			return near <= far ? near : -1;
		}
	}

	public class Rigidbody : Component {
		public bool isKinematic;
		public bool freezeRotation;
	}

	public struct RaycastHit {
		public Vector3 point;
		public Collider collider;
	}

	public static class Physics {
		// The nearest active collider along the ray within maxDistance.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance) {
			hitInfo = new RaycastHit();
			Vector3 d = direction.normalized;
			float best = maxDistance;
			foreach (Collider c in Object.FindObjectsOfType(typeof(Collider))) {
				float t = c.Cast(origin, d);
				if (t >= 0 && t <= best) {
					best = t;
					hitInfo.collider = c;
					hitInfo.point = origin + d * t;
				}
			}
			return hitInfo.collider != null;
		}
	}

	public abstract class PropertyAttribute : Attribute { }

	// AddComponent adds the required component first when the object lacks it.
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		internal readonly Type type;
		public RequireComponent(Type requiredComponent) { type = requiredComponent; }
	}
}
