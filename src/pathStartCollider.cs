using UnityEngine;

public class pathStartCollider : MonoBehaviour {
	// Use this for initialization
	void Start () {
        // Only the renderer is turned off; the object and its other components stay active. It
        // needs a MeshRenderer on the same object.
        this.gameObject.GetComponent<MeshRenderer>().enabled = false;

    }
}
