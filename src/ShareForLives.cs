/*
 * One-time like button that hides itself once its flag is set; a click sets the flag, opens the
 * page, and two seconds later grants five lives.
 */
using UnityEngine;
using System.Collections;

public class ShareForLives : MonoBehaviour {
	//Button LIKE for 5 lives
	
	// Use this for initialization
	void Start()
	{
		if (PlayerPrefs.GetInt("AlreadyLikedForLives", 0) == 1)
		{
			gameObject.SetActive(false);
		}
		
	}
	
	void OnMouseUp()
	{
		PlayerPrefs.SetInt("AlreadyLikedForLives", 1);
		Application.OpenURL("https://social.example/pages/game-page");
		StartCoroutine(DelayedAdd());
	}
	
	IEnumerator DelayedAdd()
	{
		yield return new WaitForSeconds(2.0f);
		// A missing key counts as a full stock.
		int life = PlayerPrefs.GetInt ("life", LifeText.LIFE_MAX);
		life += 5;
		// The total is capped at LIFE_MAX, so a full stock gains nothing.
		if (life > LifeText.LIFE_MAX)
		{
			life = LifeText.LIFE_MAX;
		}
		
		PlayerPrefs.SetInt ("life", life);
		FindObjectOfType<LifeText>().SetLife(life);
		FindObjectOfType<GoogleAnalyticsV4>().GetComponent<GoogleAnalyticsV4>().LogEvent("share", "for lives", string.Empty, 0);
	}
}
