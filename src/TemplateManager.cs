/*
 * Holds three colours and three fonts assigned in the inspector, with no behaviour of its own.
 */
using UnityEngine;

public class TemplateManager : MonoBehaviour {
	
	public Color mainColor;
	public Color secondaryColor;
	public Color backgroundColor;
	
	public Font regularFont;
	public Font boldFont;
	public Font heavyFont;
}
