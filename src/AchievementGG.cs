/*
 * Unlocks a platform achievement at most once per device by storing a PlayerPrefs flag for each
 * id, then signs in, reports full progress and shows the "AchievementUnlocked" prefab when the
 * report callback returns.
 */
using UnityEngine;

public class AchievementGG : MonoBehaviour {
	public const string ID_EASY_LEVEL_10 = "ACHIEVEMENT_ID_EASY_LEVEL_10";
	public const string ID_EASY_LEVEL_100 = "ACHIEVEMENT_ID_EASY_LEVEL_100";
	public const string ID_EASY_LEVEL_250 = "ACHIEVEMENT_ID_EASY_LEVEL_250";
	public const string ID_NORMAL_LEVEL_10 = "ACHIEVEMENT_ID_NORMAL_LEVEL_10";
	public const string ID_NORMAL_LEVEL_100 = "ACHIEVEMENT_ID_NORMAL_LEVEL_100";
	public const string ID_NORMAL_LEVEL_250 = "ACHIEVEMENT_ID_NORMAL_LEVEL_250";

	public static void ValidOnce(string _id) {
		// This runs only if the player has not refused sign-in, or has been granted an achievement
		// here at least once before.
		if (PlayerPrefs.GetInt("gpg_refused", 0) ==0 || PlayerPrefs.GetInt("HasGrantedAtLeastOnce", 0) == 1) {
			if (PlayerPrefs.GetInt("achievement_" + _id, 0) == 0) {
				// The flag is written before authentication. If sign-in fails, a later call with
				// the same id skips it.
				PlayerPrefs.SetInt("achievement_" + _id, 1);
				Social.localUser.Authenticate((bool success) => {
					if (success) {
						Social.ReportProgress(_id, 100.0f, (bool success2) => {
							Instantiate(Resources.Load("AchievementUnlocked"), Vector2.zero, Quaternion.identity);
						});
						PlayerPrefs.SetInt("HasGrantedAtLeastOnce", 1);
					}
				});
			}
		}
	}

}
