/*
 * Gives UI buttons a local target that forwards navigation calls to the persistent SceneManager
 * found in Start. Every forwarder does nothing when none was found. previousScene is copied once
 * at Start, so it holds the scene the manager recorded before loading this one.
 */
using UnityEngine;

public class SceneManagerAgent : MonoBehaviour {
	private SceneManager sm;
	
	public string previousScene = "";
	
	
	void Start() {
		sm = FindObjectOfType(typeof(SceneManager)) as SceneManager;
		if (!sm) {
			Debug.Log("Can't find SceneManager, navigation between scenes may not work");
			return;
		}
		previousScene = sm.previousScene;
	}

    // Appeler dans les boutons Unity
	public void LoadScene(string name) {
		if (!sm) return;
		sm.LoadScene(name);
	}
	
	public void MyOpenURL(string url) {
		if (!sm) return;
		sm.MyOpenURL(url);
	}
	
	public void LoadSceneWithFade(string name, Color color, bool loading = false) {
		if (!sm) return;
		sm.LoadSceneWithFade(name, color, loading);
	}
	
	public void LoadSceneWithFadeAndBubbleIndex(string name, Color color, string texName, bool loading = false) {
		if (!sm) return;
		sm.LoadSceneWithFadeAndBubbleIndex(name, color, texName, loading);
	}
}
