/*
 * Runs a search typed into this object's NGUI input. It first turns every apartment-type toggle
 * on. It then reads the input's second character as a floor, shows that level through
 * LevelManager, finds the object named after the input and opens its tooltip. The input is cleared
 * only when an object is found.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class RecherchePlanDeVente : MonoBehaviour {

	
	public GameObject levelManager;
	public UILabel popuplistLabel;

	public void SearchPlanDevente(){

		// Allow all level to be visible no matter what the toogle says
		levelManager.GetComponent<LevelManager>().ToggleT1.Set(true);
		levelManager.GetComponent<LevelManager>().ToggleT2.Set(true);
		levelManager.GetComponent<LevelManager>().ToggleT3.Set(true);
		levelManager.GetComponent<LevelManager>().ToggleT4.Set(true);
		levelManager.GetComponent<LevelManager>().ToggleT5.Set(true);


		// Full GO name = BatF-4-RDC-F11
		string itemtosearch = GetComponent<UIInput>().value;



		// At least two characters are needed because the floor digit is read at index 1.
		if (itemtosearch.Length < 2) {
			return;
		}
		// The search matches names exactly, so typed text is upper-cased first. For example, "f11"
		// becomes "F11".
		itemtosearch = itemtosearch.ToUpper ();
		// Create the search filter
		string searchString = string.Empty;

		searchString +="Bat" + itemtosearch.Substring(0,1)+"-";
		if (itemtosearch.Substring(1,1) == "0") {
			searchString +="RDC-";
		} else {
			searchString +="R+"+itemtosearch.Substring(1,1)+"-";
		}
		searchString +=itemtosearch;



		// Get the level according to the type of apartement
		string levelString = string.Empty;
		// Digits 0 to 5 give RDC or R+n, and anything else falls back to RDC. F11 gives R+1.
		switch (itemtosearch.Substring(1,1)) {
		case "0":
			levelString="RDC";
			break;
		case "1":
			levelString="R+1";
			break;
		case "2":
			levelString="R+2";
			break;
		case "3":
			levelString="R+3";
			break;
		case "4":
			levelString="R+4";
			break;
		case "5":
			levelString="R+5";
			break;
		default:
			levelString="RDC";
			break;
		
		}

		GameObject.FindObjectOfType<LevelManager> ().ActiveLevel (levelString);
		popuplistLabel.text = levelString;

		GameObject searchedObject= GameObject.Find(itemtosearch);

		// When no object has that name, the search stops after switching the level, and the typed
		// text stays in the input.
		if(!searchedObject){return;}
		searchedObject.GetComponent<UnityEngine.UI.Button>().Select();
		// forceOpen makes the tooltip open even when the pointer is over an NGUI collider.
		levelManager.GetComponent<LevelManager>().ShowToolPDF(itemtosearch,true);

		GetComponent<UIInput>().value = string.Empty;

		StartCoroutine(setlabel());

	
	}

	/// <summary>
	/// The placeholder text is put back one frame after the input is cleared.
	/// </summary>
	IEnumerator setlabel(){
		yield return null;
		GetComponent<UIInput>().label.text = "Recherche...";
	}

}
