/*
 * Draws a centred 200-by-30 "Click Here" text area with guiSkin's textArea style.
 */
using UnityEngine;

public class DemoScript : MonoBehaviour {
	
	public GUISkin guiSkin;
	
	void OnGUI() {
		GUI.TextArea(new Rect(Screen.width/2 - 100, 50, 200, 30), "Click Here", guiSkin.textArea);
	}
}
