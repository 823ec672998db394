using UnityEngine;

public class SelectLevel : MonoBehaviour {
	public int level;

	// Use this for initialization
	void Start () {
	}

	private void OnMouseUp() {
		// The world and mode were set by SelectWorld; the level is the last choice before playing.
		Intent.level_id = level;
		Application.LoadLevel("game");
	}
}
