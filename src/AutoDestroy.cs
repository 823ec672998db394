using UnityEngine;

public class AutoDestroy : MonoBehaviour {
	public float delay;
	// Use this for initialization
	void Start () {
		// Removes this object delay seconds after it starts.
		Destroy(gameObject, delay);
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	public void DestroyParent() {
		// Needs a parent, which is destroyed after the same delay.
		Destroy(gameObject.transform.parent.gameObject, delay);
	}
}
