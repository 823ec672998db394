/*
 * A button that, when released, runs a SaveSystem save or load by mode and shows Done or Error, in
 * the current language, on its text.
 */
using UnityEngine;

public class CloudSave : MonoBehaviour {
	public enum Mode {
		SAVE,
		LOAD
	}
	public Mode mode = Mode.SAVE;

	void Start () {
	}

	void OnMouseUp () {
		SaveSystem saveSystem = new SaveSystem ();
		saveSystem.onSuccess = () => GetComponent<TextMesh> ().text = Language.Auto ("Done !", "Fait !", "Hecho !");
		saveSystem.onError = () => GetComponent<TextMesh> ().text = Language.Auto ("Error !", "Erreur !", "Error !");
		if (mode == Mode.SAVE)
			saveSystem.Save ();
		else
			saveSystem.Load ();
	}
}
