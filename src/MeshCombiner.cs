/*
 * Merges the meshes of this object and all active children into one new mesh on this object's
 * MeshFilter and deactivates the source objects.
 */
using UnityEngine;

[RequireComponent (typeof(MeshFilter))]
[RequireComponent (typeof(MeshRenderer))]
public class MeshCombiner : MonoBehaviour {

	private bool _combined;

	void Awake()
	{
		// The flag stops a second merge if Awake runs again on this instance.
		if (_combined) return;
		_combined = true;

		MeshFilter[] meshFilters = GetComponentsInChildren<MeshFilter>();
		CombineInstance[] combine = new CombineInstance[meshFilters.Length];
		for(int i = 0; i<meshFilters.Length; i++) {
			combine[i].mesh = meshFilters[i].sharedMesh;
			combine[i].transform = meshFilters[i].transform.localToWorldMatrix;
			// The list includes this object's own filter, so this object is deactivated too until
			// the last line reactivates it.
			meshFilters[i].gameObject.active = false;
		}
		transform.GetComponent<MeshFilter>().mesh = new Mesh();
		transform.GetComponent<MeshFilter>().mesh.CombineMeshes(combine);
		transform.gameObject.active = true;

	}
}
