using UnityEngine;

public class SelectLevel : MonoBehaviour {
	public int level;

	// Use this for initialization
	void Start () {
	}

	private void OnMouseUp() {
		// The world was set by SelectWorld; a level is always played in the normal mode.
		Intent.gameMode = GameMode.NORMAL;
		Intent.level_id = level;
		Application.LoadLevel("game");
	}
}
