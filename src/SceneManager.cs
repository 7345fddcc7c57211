/*
 * Keeps one persistent navigation object across scene loads and caps the target frame rate at 60.
 * Each fading load is refused while bisFading is set. Otherwise it closes the child
 * ScrollMenuManager's menu and starts a coroutine. The coroutine fades in a "Fade" overlay, then
 * loads the scene either directly or asynchronously behind a "Loading" progress bar, then fades
 * out. The bubble variant also hands a text name and the previous scene to the new scene's
 * BubbleManager. Update sends Escape back to "FirstScene" and shows smm.bg only in that scene.
 */
using UnityEngine;
using System.Collections;

public class SceneManager : MonoBehaviour {
	
	private ScrollMenuManager smm;
	
	bool bisFading = false;
	
	public float waitOffset = 0.5f;
	
	public string previousScene = "";
	
	void Start() {
		
		// smm must be found among the children, because Update and every load method dereference
		// it.
		smm = GetComponentInChildren<ScrollMenuManager>();
		
		Application.targetFrameRate = 60;
		
		 // On crée un pointeur vers l'objet qui porte ce script
         SceneManager[] objs = FindObjectsOfType(typeof(SceneManager)) as SceneManager[];
         // Si l'instance existe on détruit le nouvel objet (celui-ci) pour conserver l'original
         if (objs.Length > 1)
           Destroy(this.gameObject);
         // On conserve l'objet s'il est le premier
         DontDestroyOnLoad(this.gameObject);
	}
	
	public void Quit() {
		Application.Quit();
	}
	
	public void MyOpenURL(string url) {
		Application.OpenURL(url);
	}
	
	void Update() {
	
		// The Escape check is skipped while a fade is running, so repeated presses cannot stack
		// transitions.
		if (Input.GetKeyDown(KeyCode.Escape) && !bisFading) {
			LoadSceneWithFade("FirstScene", Color.white, false);
		}
		
		// Comparing against activeSelf first means SetActive is only called when the state
		// actually changes.
		if (Application.loadedLevelName != "FirstScene" && smm.bg.activeSelf)
			smm.bg.SetActive(false);
			
		if (Application.loadedLevelName == "FirstScene" && !smm.bg.activeSelf)
			smm.bg.SetActive(true);
	}
	
	public void LoadScene(string name) {
		
		// This plain load has no fade and never sets bisFading.
		if (bisFading) return;
	
		smm.CloseMenu();
		
		previousScene = Application.loadedLevelName;
		Application.LoadLevel(name);
	}
	
	public void LoadSceneWithFadeAndBubbleIndex(string name, Color color, string textName, bool loading = false) {
		
		if (bisFading) return;
		
		smm.CloseMenu();
		
		// A colour with zero alpha would give an invisible overlay, so it becomes white; for
		// example, a default Color (0,0,0,0) turns into white.
		if (color.a == 0) {
			color = Color.white;
		}
		
		StartCoroutine(LoadSceneWithFadeAndBubbleIndexCor(name, color, textName, loading));
	}
	
	IEnumerator LoadSceneWithFadeAndBubbleIndexCor(string name, Color color, string textName, bool bLoading) {
		
		// The current scene is recorded before loading, so a SceneManagerAgent reading it in the
		// new scene gets the scene that was left.
		previousScene = Application.loadedLevelName;
		
		bisFading = true;
		GameObject fade = Instantiate(Resources.Load("Fade")) as GameObject;
		fade.transform.position = Vector3.zero;
		// The overlay must survive the level load to hide the switch, and it is destroyed only
		// after the fade-out.
		DontDestroyOnLoad(fade);
		fade.GetComponentInChildren<UISprite>().color = color;
		TweenAlpha ta = fade.GetComponent<TweenAlpha>();
		// Loading starts only once the fade-in has fully covered the screen.
		yield return new WaitForSeconds(ta.duration);
		
		if (!bLoading) {
			Application.LoadLevel(name);
			// The level is there from the next frame.
			yield return null;
		} else {
			
			GameObject loading = Instantiate(Resources.Load("Loading")) as GameObject;
			loading.transform.position = Vector3.zero;
			DontDestroyOnLoad(loading);
	
			// This first phase fills the bar from 0 to 0.5 over waitOffset seconds; with 0.5 s and
			// 0.25 s remaining, it shows (1 - 0.25/0.5)/2 = 0.25.
			float timer = Time.time + waitOffset;
			while (Time.time < timer) {
				loading.GetComponentInChildren<UIProgressBar>().value = (1 - (timer-Time.time) / waitOffset) / 2;
				yield return null;
			}
			
			AsyncOperation async = Application.LoadLevelAsync(name);
			
			// With activation held back, progress stalls at 0.9, where the bar reads 0.5 +
			// (0.9+0.1)/2 = 1; only then is activation allowed. At progress 0 the bar reads 0.55.
			async.allowSceneActivation = false;
			while (!async.isDone) {
				loading.GetComponentInChildren<UIProgressBar>().value = 0.5f + (async.progress+0.1f) / 2;
				if (async.progress >= 0.9f)
					async.allowSceneActivation = true;
				yield return null;
			}
			
			Destroy(loading);
		
			
		}
		
		// On both paths the lookup runs only after the load completes, so the search sees the new
		// scene's objects.
		BubbleManager bm = FindObjectOfType(typeof(BubbleManager)) as BubbleManager;
		
		// The newly loaded scene must contain a BubbleManager, because bm is used without a null
		// check.
		bm.InitBubble(textName, previousScene);
		
		ta.PlayReverse();
		yield return new WaitForSeconds(ta.duration);
		Destroy(fade);
		
		// New load requests are accepted again only after the overlay is gone.
		bisFading = false;
	}
	
	public void OpenPlaquette() {
		StartCoroutine(OpenPlaquetteCor());
	}
	
	public IEnumerator OpenPlaquetteCor() {
		
		// Scene loads are blocked for one frame while the PDF in streaming assets is opened.
		bisFading = true;

		Application.OpenURL("file://"+Application.streamingAssetsPath + "/pdf.pdf");
		
		yield return null;
		
		bisFading = false;
	}
	
	public void LoadSceneWithFade(string name, Color color, bool loading = false) {
		
		if (bisFading) return;
		
		smm.CloseMenu();
		
		if (color.a == 0) {
			color = Color.white;
		}
		
		StartCoroutine(LoadSceneWithFadeCor(name, color, loading));
	}
	
	IEnumerator LoadSceneWithFadeCor(string name, Color color, bool bLoading) {
		
		previousScene = Application.loadedLevelName;
		
		bisFading = true;
		GameObject fade = Instantiate(Resources.Load("Fade")) as GameObject;
		fade.transform.position = Vector3.zero;
		DontDestroyOnLoad(fade);
		fade.GetComponentInChildren<UISprite>().color = color;
		TweenAlpha ta = fade.GetComponent<TweenAlpha>();
		yield return new WaitForSeconds(ta.duration);
		
		if (!bLoading) {
			Application.LoadLevel(name);
		} else {
			GameObject loading = Instantiate(Resources.Load("Loading")) as GameObject;
			loading.transform.position = Vector3.zero;
			DontDestroyOnLoad(loading);
	
			// This path uses a fixed local 0.5 s, whatever value the waitOffset field holds.
			float waitOffset = 0.5f;
			float timer = Time.time + waitOffset;
			while (Time.time < timer) {
				loading.GetComponentInChildren<UIProgressBar>().value = (1 - (timer-Time.time) / waitOffset) / 2;
				yield return null;
			}
			
			AsyncOperation async = Application.LoadLevelAsync(name);
			
			async.allowSceneActivation = false;
			while (!async.isDone) {
				loading.GetComponentInChildren<UIProgressBar>().value = 0.5f + (async.progress+0.1f) / 2;
				if (async.progress >= 0.9f)
					async.allowSceneActivation = true;
				yield return null;
			}
			
			Destroy(loading);
		}
		
		// Setting to to 1 makes the reverse play fade from full alpha back to the tween's from
		// value.
		ta.to = 1f;
		ta.PlayReverse();
		yield return new WaitForSeconds(ta.duration);
		Destroy(fade);
		
		bisFading = false;
	}
}
