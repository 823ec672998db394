/*
 * Animates a TextMesh counter toward the value passed to SetValue, one step per physics tick,
 * printed rounded between prefix and suffix.
 */
using UnityEngine;

public class IntTracker : MonoBehaviour
{
	int tracked = 0;
	float current = 0;

	public string prefix;
	public string suffix;

	void Start ()
	{

	}

	public void SetValue (int val)
	{
		tracked = val;
	}

	void FixedUpdate ()
	{
		if (tracked != current) {
			float step = 1.0f;
			// The step grows with the gap: 0.1 below 10, 1 below 50, else 10.
			if (Mathf.Abs (tracked - current) < 10)
				step = 0.1f;
			else if (Mathf.Abs (tracked - current) < 50)
				step = 1;
			else
				step = 10;

			if (Mathf.Abs (tracked - current) <= step) {
				current = tracked;
			} else if (current < tracked) {
				current += step;
			} else if (current > tracked) {
				current -= step;
			}
			GetComponent<TextMesh> ().text = prefix + Mathf.RoundToInt (current) + suffix;
		}
	}
}
