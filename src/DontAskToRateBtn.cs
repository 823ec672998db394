using UnityEngine;

public class DontAskToRateBtn : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}

	void OnMouseUp() {
		// Stores the player's choice not to be asked to rate again.
		PlayerPrefs.SetInt("dont_ask_to_rate", 1);
	}
}
