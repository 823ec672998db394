/*
 * Keeps inactive copies of one Resources prefab in a queue: Instantiate reuses a queued copy or
 * creates one when none is left, and Release deactivates a copy and queues it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Pool : ScriptableObject {
	
	Queue<Poolable> availables = new Queue<Poolable>();
	GameObject res;
	bool init;
	
	public Pool(string type) {
		res = Resources.Load<GameObject>(type);
	}
	
	public GameObject Instantiate(Vector3 v) {
		lock (availables) {
			Poolable b;
			// During Init a new copy is always created, so the queue grows to the requested count.
			if (availables.Count == 0 || init)
				b = (Instantiate(res, v, Quaternion.identity) as GameObject).GetComponent<Poolable>();
			else
				b = availables.Dequeue();
			b.transform.position = v;
			b.SetActive(true);
			b.GetComponent<Poolable>().SetPool(this);
			return b.gameObject;
		}
	}
	
	public int Count() {
		return availables.Count;
	}
	
	public void Release(GameObject go) {
		lock (availables) {
			go.GetComponent<Poolable>().SetActive(false);
			availables.Enqueue(go.GetComponent<Poolable>());
		}
	}
	
	public void Init(int count) {
		init = true;
		for (int i=0;i<count;i++)
			Release(Instantiate(Vector3.zero));
		init = false;
	}
}
