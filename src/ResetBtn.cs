using UnityEngine;

public class ResetBtn : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnMouseUp() {
		// Wipes lives, progress, scores and settings, then reloads the current scene.
		PlayerPrefs.DeleteAll();
		Application.LoadLevel(Application.loadedLevel);
	}
}
