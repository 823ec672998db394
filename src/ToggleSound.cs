/*
 * Mute button whose sprite follows MusicManager.mute, refreshed on start and after each toggle.
 */
using UnityEngine;

public class ToggleSound : MonoBehaviour {
	public Sprite mute;
	public Sprite notMuted;

	void Start () {
		Refresh ();
	}

	void OnMouseUp () {
		MusicManager.toggle ();
		Refresh ();
	}

	void Refresh() {
		GetComponent<SpriteRenderer>().sprite = MusicManager.mute ? mute : notMuted;
	}
}
