using UnityEngine;
using System.Collections;

public class WaveExplosion : Poolable {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	IEnumerator Repool() {
		// The animation gets one second before the object goes back to its pool.
		yield return new WaitForSeconds(1.0f);
		pool.Release (gameObject);
	}

	protected override void OnActive (bool _active) {
		if(_active) {
			GetComponent<Animator>().SetTrigger("Animate");
			StartCoroutine(Repool());
		}
	}
}
