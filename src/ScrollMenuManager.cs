/*
 * Drives a sliding menu by springing its UIPanel to x 250 (open) or 0 (closed). Update infers
 * bIsOpen from the sign of the clip offset rather than from these calls. On opening, it plays
 * child position tweens and unfreezes the "Sphere" rigidbodies. On closing, it resets the tweens
 * and parks the spheres one screen height higher, frozen. SceneManager calls CloseMenu before
 * every load.
 */
using UnityEngine;
using System.Collections;

public class ScrollMenuManager : MonoBehaviour {
	
	public bool bIsOpen = false;
	
	UIPanel panel;
	
	public GameObject bg;
	
	IEnumerator Start () {
		panel = GetComponent<UIPanel>();
		
		yield return new WaitForSeconds(0.1f);
		
		CloseMenu();
	}

	void Update () {
		// bIsOpen changes only when the panel's clip offset x crosses zero, and the tweens and
		// spheres are switched once per change.
		if (bIsOpen != (panel.clipOffset.x < 0)) {
			bIsOpen = (panel.clipOffset.x < 0);
			if (bIsOpen) {
				foreach(TweenPosition tp in GetComponentsInChildren<TweenPosition>()) {
					tp.PlayForward();
				}
				foreach (Rigidbody go in GetComponentsInChildren<Rigidbody>()) {
					if (go.tag != "Sphere") continue;
					print("defreeze");
					go.isKinematic = false;
				}
			} else {
				foreach(TweenPosition tp in GetComponentsInChildren<TweenPosition>()) {
					tp.ResetToBeginning();
				}
				
				foreach (Rigidbody go in GetComponentsInChildren<Rigidbody>()) {
					if (go.tag != "Sphere") continue;
					print("freeze");
					// The integer Random.Range excludes its maximum, so x ranges over -20 to 19.
					go.transform.localPosition = new Vector3(Random.Range(-20,20), go.transform.localPosition.y+Screen.height, go.transform.localPosition.z);
					go.isKinematic = true;
				}
			}
		}
	}
	
	public void ToggleMenu() {
		if (bIsOpen) {
			CloseMenu();
		} else {
			OpenMenu();
		}
	}
	
	public void OpenMenu() {
		SpringPanel.Begin(gameObject, new Vector3(250, 0, 0), 10f);
	}
	
	public void CloseMenu() {
		SpringPanel.Begin(gameObject, new Vector3(0, 0, 0), 10f);
	}
}
