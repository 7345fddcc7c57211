/*
 * Drives the map Manager on the same object. Zoom and DeZoom step a local zoom level that starts
 * at 18, push it into sy_Map.zoom, and redraw. Mode names are mapped to type indices, and the map
 * is refreshed one frame after the type changes.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;
using MapObjects;


public class MapManagerAccess : MonoBehaviour {
int currentzoom = 18;

public void ChangeMapMode (string value)
{
	StartCoroutine(ChangeMapModeCor(value));
}

public void DeZoom ()
{
	// The level has no bounds here and is passed on as it is. Each call moves it by exactly one.
	currentzoom--;
	GetComponent<Manager> ().sy_Map.zoom = currentzoom;
	GetComponent<Manager> ().ChangeZoom ();
	GetComponent<Manager> ().RefreshMap ();

}

public void Zoom ()
{
	currentzoom++;
	GetComponent<Manager> ().sy_Map.zoom = currentzoom;
	GetComponent<Manager> ().ChangeZoom ();
	GetComponent<Manager> ().RefreshMap ();
}

public IEnumerator ChangeMapModeCor(string value){
	
int typeIndex = 0;

		// Route maps to 0, Satellite to 1, Hybride to 2 and Terrain to 3. Any other name keeps 0.
		switch (value) {

		case "Route":
			typeIndex = 0;
			break;

		case "Terrain":
			typeIndex = 3;	
			break;

		case "Satellite":
			typeIndex = 1;	
			break;

		case "Hybride":
			typeIndex = 2;	
			break;

		
		}
	
		GetComponent<Manager> ().ChangeType (typeIndex);
		
		// The refresh waits one frame after ChangeType.
		yield return null;
		GetComponent<Manager> ().RefreshMap ();


		






}
}
