/*
 * Pooled popup text: SetText writes the same string to the label and its shadow, and each
 * activation calls Release(1.5f).
 */
using UnityEngine;

public class TextPopper : Poolable {
	// Use this for initialization
	void Start () {
		
	}

	public void SetText (string text) {
		gameObject.transform.FindChild ("text").GetComponent<TextMesh> ().text = text;
		gameObject.transform.FindChild ("text").FindChild ("Shadow").GetComponent<TextMesh> ().text = text;
	}
	
	public void SetColor (Color c) {
		gameObject.transform.FindChild ("text").GetComponent<TextMesh> ().color = c;
	}

	override protected void OnActive (bool active) {
		if (active) {
			Release (1.5f);
		}
	}
}
