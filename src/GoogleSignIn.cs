/*
 * Sets up Play Games with saved games and signs the player in, hiding this object on success. A
 * failed attempt is stored in PlayerPrefs so later starts skip automatic sign-in, while clicking
 * retries and clears that flag.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;

public class GoogleSignIn : MonoBehaviour
{
	void Start ()
	{
		PlayGamesClientConfiguration config = new
			PlayGamesClientConfiguration.Builder()
				.EnableSavedGames()
				.Build();
		
		PlayGamesPlatform.InitializeInstance(config);
		
		// Activate the Play Games platform. This will make it the default
		// implementation of Social.Active
		PlayGamesPlatform.Activate();

		// Auto sign-in runs unless a failure was recorded and no sign-in has ever succeeded.
		if(	PlayerPrefs.GetInt ("gpg_refused", 0) == 0 || PlayerPrefs.GetInt ("HasGrantedAtLeastOnce", 0) == 1)
			Social.localUser.Authenticate((bool success) => {
				if(!success) {
					PlayerPrefs.SetInt ("gpg_refused", 1);
				} else {
					PlayerPrefs.SetInt ("HasGrantedAtLeastOnce", 1);
					gameObject.SetActive (false);
				}
			});
	}
	
	void OnMouseUp ()
	{
		Social.localUser.Authenticate ((bool success) => {
			if(success) {
				PlayerPrefs.SetInt ("gpg_refused", 0);
				PlayerPrefs.SetInt ("HasGrantedAtLeastOnce", 1);
				gameObject.SetActive (false);
			}
		});
	}
}
