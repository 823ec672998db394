using UnityEngine;

public class PlayButton : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	void OnMouseUp() {
		// Opens world selection on release.
		Application.LoadLevel("choose_world");
	}
}
