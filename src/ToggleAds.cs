/*
 * A button that shows the icon for AdsManager.Level() and, when released, calls AdsManager.Toggle
 * and redraws; a level matching none of the three cases leaves the icon unchanged.
 */
using UnityEngine;

public class ToggleAds : MonoBehaviour {
	public Sprite low;
	public Sprite medium;
	public Sprite high;

	void Start () {
		// Start draws the icon to match the current ads level.
		Refresh ();
	}

	void OnMouseUp () {
		AdsManager.Toggle ();
		Refresh ();
	}

	void Refresh() {
		switch (AdsManager.Level ()) {
		case AdsManager.LOW:
			GetComponent<SpriteRenderer>().sprite = low;
			break;
		case AdsManager.MEDIUM:
			GetComponent<SpriteRenderer>().sprite = medium;
			break;
		case AdsManager.HIGH:
			GetComponent<SpriteRenderer>().sprite = high;
			break;
		}
	}
}
