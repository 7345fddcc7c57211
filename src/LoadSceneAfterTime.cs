/*
 * Waits `time` seconds and then loads nameScene. With fade set, it first fades a white overlay in
 * from the Resources prefab "Fade", loads the scene, and fades the overlay back out before
 * destroying itself and the overlay.
 */
using UnityEngine;
using System.Collections;

public class LoadSceneAfterTime : MonoBehaviour {

	public  string nameScene;
	public  float time;
	
	public bool fade;

	// Use this for initialization
	IEnumerator Start () {
		yield return new WaitForSeconds(time);
		if(fade){
		 GameObject fade = Instantiate(Resources.Load("Fade")) as GameObject;
			fade.transform.position =Vector3.zero;
			DontDestroyOnLoad(fade);
			// This object has to survive the load as well, because this coroutine keeps running
			// after LoadLevel to reverse the fade and clean up.
			DontDestroyOnLoad(this.gameObject);
			fade.GetComponentInChildren<UISprite>().color = Color.white;
			TweenAlpha ta = fade.GetComponent<TweenAlpha>();
			ta.to = 1;
			
			// Waiting one tween duration lets the overlay become fully opaque before the scene
			// changes under it.
			yield return new WaitForSeconds(ta.duration);
			Application.LoadLevel (nameScene);
			
			ta.PlayReverse();
			yield return new WaitForSeconds(ta.duration);
			
			Destroy(fade);
			Destroy (this.gameObject);
		}else{
			Application.LoadLevel (nameScene);
		}

	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
