/*
 * Base for pooled objects: remembers the pool that last handed it out, returns to it after an
 * optional delay, and passes each activation change to subclasses through OnActive.
 */
using UnityEngine;
using System.Collections;

public abstract class Poolable : MonoBehaviour {
	
	protected Pool pool;

	public void SetPool(Pool pool) {
		this.pool = pool;
	}
	
	public void Release() {
		Release(0f);
	}
	
	public void Release(float time) {
		StartCoroutine(_Release(time));
	}
	
	IEnumerator _Release(float time) {
		yield return new WaitForSeconds(time);
		pool.Release(gameObject);
	}
	
	public void SetActive(bool active) {
		gameObject.SetActive(active);
		OnActive(active);
	}
	
	protected abstract void OnActive(bool active);
}
