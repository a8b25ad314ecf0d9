/*
 * Mirrors a selected object by copying its mesh into this object's MeshFilter and matching its
 * scale, rotation and position. It then keeps following the object every frame until ClearObject
 * empties the mesh and drops the target.
 */
using UnityEngine;

public class SelectedObjedDisplay : MonoBehaviour {
    [SerializeField]
	Transform targetObject;
	MeshRenderer rend;

	[SerializeField]
	MeshFilter targetFilter;
	MeshFilter meshFilter;

	void Start() {
		rend = GetComponent<MeshRenderer>();
		meshFilter = GetComponent<MeshFilter>();
    }

    public void NewObject(Transform newObject) {
        // Without a MeshFilter on the new object, the previous targetFilter is reused; after
        // ClearObject there is none, and no mesh shows.
        if (newObject.GetComponent<MeshFilter>() != null) {
			targetFilter = newObject.GetComponent<MeshFilter>();
        }
        
        targetObject = newObject;
        
        meshFilter.mesh = targetFilter != null ? targetFilter.mesh : null;

        transform.localScale = targetObject.localScale;
        transform.rotation = targetObject.rotation;
        transform.position = targetObject.position;
    }

    public void ClearObject() {
        targetFilter = null;
        targetObject = null;
        meshFilter.mesh = null;
    }

    void Update() {
        // Following stops once either reference is null, so after ClearObject the display stays
        // where it was.
        if (targetFilter != null && targetObject != null) {
            transform.localScale = targetObject.localScale;
            transform.rotation = targetObject.rotation;
            transform.position = targetObject.position;
        }
    }
}
