using UnityEngine;

/// <summary>
/// An info panel that its tween slides open and closed.
/// </summary>
public class InfoManager : MonoBehaviour {

	public bool bIsOpen;
	public TweenPosition infoPanelTween;

	public void ToggleInfoPanel() {
		bIsOpen = !bIsOpen;
		if (bIsOpen) {
			infoPanelTween.PlayForward();
		} else {
			infoPanelTween.PlayReverse();
		}
	}
}
