/*
 * SmoothDestroy triggers the Disappear animation, then destroys the object after one second.
 */
using UnityEngine;

public class ShadowBg : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		gameObject.name = "ShadowBg";
	}
	
	public void SmoothDestroy () {
		GetComponent<Animator> ().SetTrigger ("Disappear");
		Object.Destroy (gameObject, 1.0f);
	}
}
