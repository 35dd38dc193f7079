/*
 * Pause menu buttons. Each one sets Time.timeScale back to 1 before it resumes play, loads the
 * Menu scene or reloads the current scene.
 */
using UnityEngine;

public class Pause : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	public void OnContinueClick()
	{
		Time.timeScale = 1;
        UIManager.Instance.HideAll();
	}
	public void OnHomeClick()
	{
		Time.timeScale = 1;
        Application.LoadLevel("Menu");
	}
	public void OnReplayClick()
	{
		Time.timeScale = 1;
        Application.LoadLevel(Application.loadedLevelName);
	}
}
