using UnityEngine;

public class GoOutOfLives : MonoBehaviour {	
	// Use this for initialization
	void Start () {
	}
	
	void OnMouseUp() {
		// Opens the out-of-lives scene on release.
		Application.LoadLevel("out_of_lives");
	}
}
