/*
 * Unless rating was declined, counts visits to this scene in PlayerPrefs and shows the rate prompt
 * over a shadow when the stored count is 2, 3 or 4.
 */
using UnityEngine;

public class RateLoader : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if (PlayerPrefs.GetInt("dont_ask_to_rate", 0) == 0) {
			if (PlayerPrefs.GetInt("rate_ask", 0) < 5
					&& PlayerPrefs.GetInt("rate_ask", 0) > 1) {
				Instantiate(Resources.Load("Shadow"), Vector2.zero, Quaternion.identity);
				Instantiate(Resources.Load("RateIt"), Vector2.zero, Quaternion.identity);
			}
			PlayerPrefs.SetInt("rate_ask", PlayerPrefs.GetInt("rate_ask", 0) + 1);
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
