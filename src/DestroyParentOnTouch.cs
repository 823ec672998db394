/*
 * On release, destroys the parent object and tells ShadowBg to fade out.
 */
using UnityEngine;

public class DestroyParentOnTouch : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}

	void OnMouseUp() {
		Destroy(gameObject.transform.parent.gameObject);
		GameObject.Find("ShadowBg").GetComponent<ShadowBg>().SmoothDestroy();
	}
}
