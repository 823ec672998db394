using UnityEngine;

public class ProgressBar : MonoBehaviour {
	float target = 0;
	float current = 0;

	void Start () {
	}

	public void SetTarget (float _target) {
		target = _target;
	}

	public void AddTarget (float _add) {
		target += _add;
	}

	public float GetTarget () {
		return target;
	}

	void FixedUpdate () {
		// The bar scales toward its target by 0.01 a tick, snapping within one step.
		if (Mathf.Abs (target - current) <= 0.01f)
			current = target;
		else if (current < target)
			current += 0.01f;
		else
			current -= 0.01f;
		transform.localScale = new Vector3 (current, 1, 1);
	}
}
