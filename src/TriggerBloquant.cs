/*
 * Fades out objects that enter the trigger and fades them back when they leave. Entering objects
 * go into goIn and leaving objects into goOut. FixedUpdate lowers goIn mesh alpha under
 * Transparent/Diffuse and raises goOut alpha, restoring Diffuse once it reaches full opacity.
 * OnDisable restores everything at once and empties both lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class TriggerBloquant : MonoBehaviour {
	
	public List<GameObject> goIn;
	public List<GameObject> goOut;
	
	public Shader shaderTransparent;
	public Shader shaderDiffuse;
	
	public float speed = 1.0f;

	void Start () {
		// Shaders found here replace any assigned in the inspector.
		shaderTransparent = Shader.Find("Transparent/Diffuse");
		shaderDiffuse = Shader.Find("Diffuse");
	}
	
	void OnTriggerEnter(Collider other) {
		goIn.Add(other.gameObject);
		// Removing the object from the opposite list keeps it fading in only one direction.
		goOut.Remove(other.gameObject);
	}
	
	void OnTriggerExit(Collider other) {
		goIn.Remove(other.gameObject);
		goOut.Add(other.gameObject);
	}
	
	void OnDisable() {
		// Merging goOut into goIn lets a single loop restore both sets.
		goIn.AddRange(goOut);
		foreach(GameObject go in goIn) {
			if (go != null)
				foreach(MeshRenderer mr in go.GetComponentsInChildren<MeshRenderer>()) {
					
					// On disable, everything still inside or fading back is restored at once to
					// opaque Diffuse, and both lists are emptied.
					if (mr.material.shader != shaderDiffuse)
						mr.material.shader = shaderDiffuse;
					
					Color c = mr.material.color;
					mr.material.color = new Color(c.r, c.g, c.b, 1);
				}
		}
		goIn.Clear();
		goOut.Clear();
	}
	
	void FixedUpdate() {
		foreach(GameObject go in goIn) {
			if (go != null)
			foreach(MeshRenderer mr in go.GetComponentsInChildren<MeshRenderer>()) {
				
				if (mr.material.shader != shaderTransparent)
					mr.material.shader = shaderTransparent;
				Color c = mr.material.color;
				float f = mr.material.color.a;
			
				// Alpha drops by fixedDeltaTime*speed per step; with 0.02 s and speed 1, it falls
				// from 1 to 0 in 50 steps (1 s).
				f = Mathf.Clamp(f-Time.fixedDeltaTime*speed, 0, 1);
				
				mr.material.color = new Color(c.r, c.g, c.b, f);
			}
		}
		foreach(GameObject go in goOut) {
			if (go != null)
			foreach(MeshRenderer mr in go.GetComponentsInChildren<MeshRenderer>()) {
				Color c = mr.material.color;
				float f = mr.material.color.a;
			
				f = Mathf.Clamp(f+Time.fixedDeltaTime*speed, 0, 1);
				
				mr.material.color = new Color(c.r, c.g, c.b, f);
				
				
				// The opaque shader returns only at exactly 1, which the clamp reaches; objects
				// nevertheless stay in goOut until they re-enter or the component is disabled.
				if (mr.material.shader != shaderDiffuse && f == 1 )
					mr.material.shader = shaderDiffuse;
			}
		}
	}
}
