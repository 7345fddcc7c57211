/*
 * Sorts every AppartType in the scene into five lists by its appartType value, and NGUI toggles
 * later show or hide each list. It also gathers all objects carrying one of the tags in levelList
 * into disabledGo, so that one tag at a time can be shown. ShowToolPDF records the chosen name in
 * currentLabel, and the PDF methods open a file built from that name. The name is passed through
 * an optional "3D" prefix that is set only for the length of one call.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour {

	public List<GameObject> AllT1;
	public List<GameObject>  AllT2;
	public List<GameObject>  AllT3;
	public List<GameObject>  AllT4;
	public List<GameObject>  AllT5;

	public  List<string> levelList;

	public List<GameObject> disabledGo;
	
	public UILabel appartLabel;
	public TweenPosition tweenTooltip;
	
	public UIToggle ToggleT1;
	public UIToggle ToggleT2;
	public UIToggle ToggleT3;
	public UIToggle ToggleT4;
	public UIToggle ToggleT5;

	private string currentLabel = string.Empty;

	private string pdfmode = string.Empty;

	void Awake(){



	}

	// Use this for initialization
	void Start () {



		// An appartType outside 1 to 5 is left out of every list, so no toggle affects that
		// object.
		AppartType[] appartlist = (AppartType[])FindObjectsOfType(typeof(AppartType));
	
		foreach(AppartType a in appartlist){
			if(a.appartType == 1){
			
				AllT1.Add(a.gameObject);
			
			}
			if(a.appartType == 2){
				
				AllT2.Add(a.gameObject);
				
			}
			if(a.appartType == 3){
				
				AllT3.Add(a.gameObject);
				
			}
			if(a.appartType == 4){
				
				AllT4.Add(a.gameObject);
				
			}
			if(a.appartType == 5){
				
				AllT5.Add(a.gameObject);
				
			}

		}

		// Each tagged object is recorded and switched off here. The next loop then switches on
		// only the "Plan de masse" ones, so the scene opens on that level.
		foreach (string tagLevel in levelList) {

			foreach(GameObject go in GameObject.FindGameObjectsWithTag(tagLevel))
				{
					disabledGo.Add(go);
					go.SetActive (false);
				}
				
			}

		foreach (GameObject go in disabledGo) {

			// When an object is listed under two tags, it is added twice. Setting the same state
			// twice does no harm.
			go.SetActive (go.tag == "Plan de masse");
		}
	

	}


	public void refreshAppartFilter(){
		foreach (GameObject a in AllT2) {
			a.SetActive(ToggleT2.value);
		}

		foreach (GameObject a in AllT3) {
			a.SetActive(ToggleT3.value);
		}
		foreach (GameObject a in AllT4) {
			a.SetActive(ToggleT4.value);
		}
		foreach (GameObject a in AllT1) {
			a.SetActive(ToggleT1.value);
		}
		foreach (GameObject a in AllT5) {
			a.SetActive(ToggleT5.value);
		}
	}

	public void ActiveLevel (string value)
	{
	
		foreach (GameObject go in disabledGo) {

			// Exactly one tag's objects stay visible. If the value matches no tag, every level is
			// hidden.
			go.SetActive (go.tag == value);
		}
	}

	public void ShowToolPDF (string value,bool forceOpen = false)
	{

		// Clicks that land on an NGUI collider are ignored unless forceOpen is set, which lets a
		// search open the tooltip from the UI.
		if(UICamera.hoveredObject != null && UICamera.hoveredObject.collider != null && !forceOpen){

			return;

		}


		tweenTooltip.PlayForward ();

		FakeOrbitController fo = FindObjectOfType(typeof(FakeOrbitController)) as FakeOrbitController;
		// A zoom of 1 puts the camera back at its Start distance while it turns to face the named
		// object.
		fo.FocusObjectNamedAtZoom(value,1);
	
		appartLabel.text =  value;
		// Kept for ShowPDF and DiffusePDF, which build the file name from the last shown label.
		currentLabel = value;


	
	}

	public void HideToolPDF ()
	{
		tweenTooltip.PlayReverse ();
	}

	public void Show3DPDF(){
		// The prefix is set just for this call and then cleared, so a later plain ShowPDF is not
		// affected. For label A12 the path ends in "/3DA12.pdf".
		pdfmode = "3D";
		ShowPDF ();
		pdfmode = string.Empty;
		}

	public void ShowPDF(){
	


		Application.OpenURL("file://" + Application.streamingAssetsPath + "/" + pdfmode + currentLabel +".pdf");
		print("file://" + Application.streamingAssetsPath + "/" + pdfmode + currentLabel +".pdf");
	}

	public void Diffuse3DPDF(){
		pdfmode = "3D";
		DiffusePDF ();
		pdfmode = string.Empty;
	}

	public void DiffusePDF(){
		Application.OpenURL("file://" + Application.streamingAssetsPath + "/" + pdfmode + currentLabel +".pdf");
	}

}
