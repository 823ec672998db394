/*
 * Clicking sets the chosen language, then reloads the start scene.
 */
using UnityEngine;

public class SetLangAndGo : MonoBehaviour {

	public Language.Lang lang;
	
	// Use this for initialization
	void Start(){
	}

	void OnMouseUp() {
		Language.Set (lang);
		Application.LoadLevel ("start");
	}
}
