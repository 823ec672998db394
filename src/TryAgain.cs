/*
 * Clicking spawns the loading prefab, then reloads the current scene two seconds later.
 */
using UnityEngine;
using System.Collections;

public class TryAgain : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}

	void OnMouseUp () {
		Object.Instantiate (Resources.Load ("loading"), new Vector3 (0,0,-10), Quaternion.identity);

		StartCoroutine (MoveOn ());
	}
	
	IEnumerator MoveOn() {
		yield return new WaitForSeconds(2.0f);
		// Restarts whichever scene is currently loaded.
		Application.LoadLevel (Application.loadedLevel);
	}
}
