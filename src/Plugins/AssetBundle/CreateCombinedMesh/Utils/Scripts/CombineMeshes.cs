/*
 * At start, merges the meshes of this object and all its children into one new mesh on this
 * object, then hides the source objects.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
public class CombineMeshes : MonoBehaviour {
	// Use this for initialization
	void Start () {
		MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
		CombineInstance[] combine = new CombineInstance[meshFilters.Length];
		
		// Multiplying by this matrix puts each child's vertices in this object's local space, so
		// the merged mesh lines up under this transform.
		Matrix4x4 myTransform = transform.worldToLocalMatrix;
		for (int i = 0; i < meshFilters.Length; i++) {
			combine[i].mesh = meshFilters[i].sharedMesh;
			combine[i].transform = myTransform * meshFilters[i].transform.localToWorldMatrix;
			// GetComponentsInChildren also returns this object's own MeshFilter, so this object is
			// switched off here and switched back on below.
			meshFilters[i].gameObject.SetActive(false);
		}
		transform.GetComponent<MeshFilter>().mesh = new Mesh();
		transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
		transform.gameObject.SetActive(true);
	}
}
