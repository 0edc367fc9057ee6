/*
 * On start, adds a MeshCollider to every active object under this one, itself included, that has a
 * MeshRenderer.
 */
using UnityEngine;

public class AddMeshColliders : MonoBehaviour {

	// Use this for initialization
	void Start () {
	    MeshRenderer[] renders = this.GetComponentsInChildren<MeshRenderer>();
	    foreach (var render in renders)
	    {
	        render.gameObject.AddComponent<MeshCollider>();
	    }
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
