/*
 * Hooks this object's button to LevelManager.ShowToolPDF. A uGUI button passes the object's own
 * name, while an NGUI button passes the text of its child label.
 */
using UnityEngine;

public class MessageSender : MonoBehaviour {


	public bool NGUIButton;
	public GameObject SendMessageTo;
	// Use this for initialization
	void Start () {

		if(!NGUIButton){

		GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => {
			SendMessageTo.GetComponent<LevelManager>().ShowToolPDF(transform.name);});
		} else {

			UIButton ngbutt = GetComponent<UIButton>();

			EventDelegate del = new EventDelegate(SendMessageTo.GetComponent<LevelManager>(),"ShowToolPDF");

			// The label text is read once here, so changing it later does not change the name that
			// is sent.
			del.parameters[0].value = GetComponentInChildren<UILabel>().text;

			EventDelegate.Set(ngbutt.onClick,del);

		}
	}
}
