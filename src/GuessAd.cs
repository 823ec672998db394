/*
 * Shows an ad on click or after a delay when level is at most AdsManager.Level(), and logs it to
 * analytics.
 */
using UnityEngine;
using System.Collections;

public class GuessAd : MonoBehaviour
{
	public static int adsIdx = 0;
	public int level = 1;
	public enum Mode
	{
		ON_MOUSE_UP,
		AFTER_DELAY}

;
	public Mode mode = Mode.ON_MOUSE_UP;
	public float delay = 0.0f;

	void Start ()
	{
		if (Mode.AFTER_DELAY == mode) {
			StartCoroutine (DelayedAd ());
		}
	}

	IEnumerator DelayedAd ()
	{
		yield return new WaitForSeconds (delay);
		CallAd ();
	}

	void OnMouseUp ()
	{
		if (Mode.ON_MOUSE_UP == mode)
			CallAd ();
	}

	void CallAd ()
	{
		if (level <= AdsManager.Level ()) {
			// The counter is static and shared by every instance, so only each third qualifying
			// call (3, 6, 9) shows an ad.
			if (++adsIdx % 3 == 0) {
				AdBuddizBinding.ShowAd ();
				FindObjectOfType<GoogleAnalyticsV4> ().GetComponent<GoogleAnalyticsV4> ().LogEvent ("show_ad", "true", string.Empty, 0);
			}
		}
	}
}
