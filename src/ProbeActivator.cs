/*
 * At Start, sets useLightProbes to activate on this object and on every descendant that has a
 * MeshRenderer, by walking the hierarchy recursively.
 */
using UnityEngine;

public class ProbeActivator : MonoBehaviour {

	public bool activate;
	// Use this for initialization
	void Start () {
  
		SetProbeState(activate, this.transform);

	}
	
	void SetProbeState(bool state, Transform trans)
	{
		if (trans == null) return;
			MeshRenderer renderer = trans.GetComponent<MeshRenderer>();
			if (renderer != null) {
				

			
				if(state){
					renderer.useLightProbes = true;
				} else {
					
					renderer.useLightProbes = false;
					
				}
				

				
			}
			// Enumerating a Transform also yields inactive children, so hidden parts are set too.
			foreach(Transform child in trans) {
				SetProbeState(state, child);
			}
		}
}
