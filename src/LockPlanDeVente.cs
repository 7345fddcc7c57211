/*
 * Hides the sales plan, search and legend one frame after start. It shows them again only when
 * this object's NGUI input holds the password in pass, and it then destroys the lock object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class LockPlanDeVente : MonoBehaviour {

	public GameObject planDeVente;
	public GameObject recherche;
	public 	GameObject legende;
	
	public string pass = "vente";
	// Use this for initialization
	IEnumerator Start () {
	
		yield return null;
		planDeVente.SetActive (false);
		legende.SetActive (false);
		recherche.SetActive (false);

	}
	
	public void CheckPass(){

		// An empty entry is ignored, so the error label is not shown for it.
		if (GetComponent<UIInput> ().value == string.Empty) {
			return;
		}

		if (GetComponent<UIInput>().value == pass){


			planDeVente.SetActive (true);
			legende.SetActive (true);
			recherche.SetActive (true);
			// The lock removes itself once it has unlocked the views. Its coroutine, which resumes
			// on a later frame, does not get to run after that.
			Destroy(this.gameObject);
		}else{
			// A wrong entry is cleared. The error text is then written to the label one frame
			// later by setlabel.
			GetComponent<UIInput>().value = string.Empty;

		}

		StartCoroutine(setlabel());



	}

	IEnumerator setlabel(){
		yield return null;
		GetComponent<UIInput>().label.text = "Mot de passe incorrect";
	}



}
