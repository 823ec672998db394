/*
 * Loads the choose_world scene at once when PlayAction runs.
 */
using UnityEngine;

public class ButtonHandler : MonoBehaviour {



	public void PlayAction () {
		Application.LoadLevel("choose_world");
	}
}
