using UnityEngine;

public class CheckLangSet : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Without a chosen language the player goes to the lang_init scene first.
		if (!Language.IsSet()) {
			Application.LoadLevel("lang_init");
		}
	}
	
	// Update is called once per frame
	void Update () {	
	}
}
