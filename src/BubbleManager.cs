/*
 * Puts a named texture on the bubble, shows only the tagged level objects that match, and switches
 * the free camera to a flat orthographic view for the gallery.
 */
using UnityEngine;

public class BubbleManager : MonoBehaviour {
    public GameObject bubbleMeta;
	public MeshRenderer bubbleRenderer;

    // Use this for initialization
    void Start(){
    }

	public void InitBubble(string textureName, string previousLevel) {
		Texture tex = Resources.Load(textureName) as Texture;
		bubbleRenderer.material.mainTexture = tex;
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("MetaBulle")) {
            // The previous level's object stays active alongside the new one, except when entering
            // BubbleGallery, where only the gallery object remains.
            go.SetActive((go.name == textureName) || (go.name == previousLevel && textureName != "BubbleGallery"));
        }
        if (textureName == "BubbleGallery") {
            CameraFreeMove cfm = FindObjectOfType(typeof(CameraFreeMove)) as CameraFreeMove;
            cfm.xRotationAngle = 0;
            cfm.camera.orthographic = true;
            // With orthographic projection, size 25 means the camera shows 25 world units from the
            // view center to the top edge.
            cfm.camera.orthographicSize = 25;
            cfm.DummyFieldOfView = 60;
            cfm.IsGyroEnabled = false;
        }
	}
}
