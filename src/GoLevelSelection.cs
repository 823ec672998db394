using UnityEngine;

public class GoLevelSelection : MonoBehaviour {
	// Use this for initialization
	void Start () {	
	}

	void OnMouseUp() {
		// Opens the level selection scene on release.
		Application.LoadLevel("levels");
	}
}
