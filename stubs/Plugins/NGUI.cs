// Stand-in for NGUI, the UI asset: widgets, input, buttons, toggles, popup list, panel and its spring,
// tweens, progress bar, the hovered object, event delegates and Spin.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public class UIWidget : MonoBehaviour {
	public Color color = Color.white;
}

public class UILabel : UIWidget {
	public string text;
	public Font trueTypeFont;
}

public class UISprite : UIWidget { }

public class UIInput : MonoBehaviour {
	public string value;
	public UILabel label;
	public Color activeTextColor = Color.white, caretColor = Color.white, selectionColor = Color.white;
}

public class UIButton : MonoBehaviour {
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public Color defaultColor = Color.white, hover = Color.white, pressed = Color.white;
	GameObject target;
	// Its own object unless set.
	public GameObject tweenTarget { get { return target ? target : gameObject; } set { target = value; } }

	void OnClick() {
		foreach (EventDelegate del in onClick.ToArray()) del.Execute();
	}
}

public class UIToggle : MonoBehaviour {
	public bool value;
	public void Set(bool state) { value = state; }
}

public class UIPopupList : MonoBehaviour {
	public Color textColor = Color.white, backgroundColor = Color.white, highlightColor = Color.white;
	public Font trueTypeFont;
}

public class UIPanel : MonoBehaviour {
	public Vector2 clipOffset;
}

// Moves its object toward target at strength each frame and shifts the panel's clip offset the other way.
public class SpringPanel : MonoBehaviour {
	public Vector3 target;
	public float strength;
	// The clip offset moves opposite to the object, so their sum holds while the spring runs.
	Vector2 sum;

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength) {
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (!sp) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.enabled = true;
		Vector2 clip = go.GetComponent<UIPanel>().clipOffset;
		sp.sum = new Vector2(clip.x + go.transform.localPosition.x, clip.y + go.transform.localPosition.y);
		return sp;
	}

	void Update() {
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, target, strength * Time.deltaTime);
		if (Vector3.Distance(after, target) < 0.01f) {
			after = target;
			enabled = false;
		}
		transform.localPosition = after;
		GetComponent<UIPanel>().clipOffset = new Vector2(sum.x - after.x, sum.y - after.y);
	}
}

// Plays while enabled: the factor moves toward its end by deltaTime / duration, then the tween stops.
public abstract class UITweener : MonoBehaviour {
	public float duration = 1f;
	public float tweenFactor;
	int direction = 1;

	public void PlayForward() { direction = 1; enabled = true; }
	public void PlayReverse() { direction = -1; enabled = true; }
	public void ResetToBeginning() {
		tweenFactor = direction > 0 ? 0 : 1;
		Sample(tweenFactor);
	}

	protected void Update() {
		tweenFactor = Mathf.Clamp01(tweenFactor + direction * Time.deltaTime / duration);
		Sample(tweenFactor);
		if (tweenFactor == (direction > 0 ? 1 : 0)) enabled = false;
	}

	protected abstract void Sample(float factor);
}

public class TweenPosition : UITweener {
	public Vector3 from, to;
	protected override void Sample(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

// Fades the widgets of its object and of its children.
public class TweenAlpha : UITweener {
	public float from = 0f, to = 1f;
	protected override void Sample(float factor) {
		foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
			w.color = new Color(w.color.r, w.color.g, w.color.b, Mathf.Lerp(from, to, factor));
	}
}

public class UIProgressBar : MonoBehaviour {
	public float value;
}

public class UICamera : MonoBehaviour {
	public static GameObject hoveredObject;
}

// Calls a method of target by name; its parameters start at their defaults.
public class EventDelegate {
	public class Parameter {
		public object value;
	}

	readonly MonoBehaviour target;
	readonly MethodInfo method;
	public Parameter[] parameters;

	public EventDelegate(MonoBehaviour target, string methodName) {
		this.target = target;
		method = target.GetType().GetMethod(methodName);
		parameters = method.GetParameters().Select(p => new Parameter { value = p.HasDefaultValue ? p.DefaultValue : null }).ToArray();
	}

	public static void Set(List<EventDelegate> list, EventDelegate del) {
		list.Clear();
		list.Add(del);
	}

	public void Execute() { method.Invoke(target, parameters.Select(p => p.value).ToArray()); }
}

public class Spin : MonoBehaviour {
	public Vector3 rotationsPerSecond = new Vector3(0f, 0.1f, 0f);
	void Update() { transform.rotation = transform.rotation * Quaternion.Euler(rotationsPerSecond * (360f * Time.deltaTime)); }
}
