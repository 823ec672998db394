using UnityEngine;

public class TopDownPusher : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void Release() {
		// Only the collider is disabled, so the object stops colliding but stays in the scene.
		GetComponent<BoxCollider2D>().enabled = false;
	}
}
