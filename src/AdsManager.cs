/*
 * Stores an ads level in PlayerPrefs, defaulting to MEDIUM, and cycles it MEDIUM to HIGH to LOW
 * and back to MEDIUM.
 */
using UnityEngine;

public class AdsManager {
	public const int LOW	= 0;
	public const int MEDIUM	= 1;
	public const int HIGH	= 2;

	public const string PLAYERPREFS_KEY = "adsLevel";

	/// <summary>
	/// A stored value outside 0 to 2 matches no case, so it is returned unchanged.
	/// </summary>
	public static int Toggle() {
		switch (Level()) {
			case MEDIUM:
				SetLevel(HIGH);
				break;
			case HIGH:
				SetLevel(LOW);
				break;
			case LOW:
				SetLevel(MEDIUM);
				break;
		}
		return Level();
	}

	public static int Level() {
		return PlayerPrefs.GetInt(PLAYERPREFS_KEY, MEDIUM);
	}

	public static void SetLevel(int _level) {
		PlayerPrefs.SetInt(PLAYERPREFS_KEY, _level);
	}
}
