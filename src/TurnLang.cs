/*
 * Clicking cycles French, English, Spanish and back to French, then reloads the start scene.
 */
using UnityEngine;

public class TurnLang : MonoBehaviour {

	// Use this for initialization
	void Start(){
	}
	
	void OnMouseUp() {
		// Any other language is left unchanged, but the scene still reloads.
		switch (Language.Get ()) {
		case Language.Lang.FRENCH:
			Language.Set (Language.Lang.ENGLISH);
			break;
		case Language.Lang.ENGLISH:
			Language.Set (Language.Lang.SPANISH);
			break;
		case Language.Lang.SPANISH:
			Language.Set (Language.Lang.FRENCH);
			break;
		}
		
		Application.LoadLevel ("start");
	}
}
