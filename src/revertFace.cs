/*
 * Makes the mesh double-sided in place. It appends a copy of every vertex with its normal negated,
 * then adds each triangle again, pointing at the copies, with its winding reversed.
 */
using UnityEngine;

public class revertFace : MonoBehaviour {
	
	void Start() {
		Mesh originalMesh = GetComponent<MeshFilter>().mesh;
		int numVerts = originalMesh.vertices.Length;
		
		// Arrays to use for the new mesh
		
		Vector3[] vertices 		 = originalMesh.vertices;
		Vector2[] uvs 				 = originalMesh.uv;
		Vector3[] normals 		 = originalMesh.normals;
		
		// The second half of each array holds the copies, so copy i sits at index i+numVerts.
		Vector3[] finalVertices = new Vector3[numVerts*2];
		Vector2[] finalUVs = new Vector2[numVerts*2];
		Vector3[] finalNormals = new Vector3[numVerts*2];
		for (int i=0; i<numVerts; i++) {
			finalVertices				[i] =
			finalVertices		  [i+numVerts] = vertices[i];
			finalUVs						[i] =
			finalUVs				  [i+numVerts] = uvs[i];
			finalNormals				[i] = normals[i];
			finalNormals 		  [i+numVerts] = -normals[i];
		}
		
		int[] originalTris = originalMesh.triangles;
		
		int numTris = originalTris.Length;
		
		int[] newTris = new int[numTris*2];
		
		for (int i=0; i<numTris; i+=3) {
		  newTris[i]                	=  originalTris[i];
		  newTris[i+1]             		=  originalTris[i+1];
		  newTris[i+2]             		=  originalTris[i+2];
		  
		  int next = i+numTris;
		  newTris[next]       			= originalTris[i]+numVerts;
		  // Swapping the second and third indices reverses the winding, so the copy faces the
		  // other way; with 4 vertices, triangle (0,1,2) becomes (4,6,5).
		  newTris[next+2]      		= originalTris[i+1]+numVerts;
		  newTris[next+1]      			= originalTris[i+2]+numVerts;
		}
		
		// Vertices are assigned before triangles, so the new indices, which go up to 2*numVerts-1,
		// refer to vertices that already exist.
		originalMesh.vertices = finalVertices;
		originalMesh.uv = finalUVs;
		originalMesh.normals = finalNormals;
		originalMesh.triangles = newTris;
	}
	
	void Update() {
		
	}
}
