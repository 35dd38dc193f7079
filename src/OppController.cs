using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class OppController : MonoBehaviour {

	/// <summary>
	/// Public flag, reachable from other scripts or the inspector.
	/// </summary>
	public bool StartRide = false;
	// Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
		
	}
}
