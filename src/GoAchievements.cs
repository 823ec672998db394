/*
 * On release, signs the local user in and opens the platform achievements screen only when sign-in
 * succeeds.
 */
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.OurUtils;

public class GoAchievements : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	void OnMouseUp() {
		Social.localUser.Authenticate((bool success) => {
			if (success) {
				Social.ShowAchievementsUI();
			}
		});
		return;
	}
}
