// Stand-in for Unity UI (UnityEngine.UI) and UnityEngine.Events: Selectable, Button and UnityEvent.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events {

	public delegate void UnityAction();

	public class UnityEvent {
		readonly List<UnityAction> listeners = new List<UnityAction>();
		public void AddListener(UnityAction call) { listeners.Add(call); }
		public void Invoke() { foreach (UnityAction call in listeners.ToArray()) call(); }
	}
}

namespace UnityEngine.UI {

	public struct ColorBlock {
		public Color normalColor, highlightedColor, pressedColor, disabledColor;
	}

	public class Selectable : MonoBehaviour {
		// The selected object, for the host.
		public static GameObject selected;
		public ColorBlock colors = new ColorBlock {
			normalColor = Color.white,
			highlightedColor = new Color(0.96f, 0.96f, 0.96f, 1),
			pressedColor = new Color(0.78f, 0.78f, 0.78f, 1),
			disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f)
		};
		public void Select() { selected = gameObject; }
	}

	public class Button : Selectable {
		public UnityEvent onClick = new UnityEvent();
	}
}
