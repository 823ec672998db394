/*
 * Stores the chosen language as an integer in PlayerPrefs under "lang", and Auto picks among
 * per-language strings by it.
 */
using UnityEngine;

public class Language : MonoBehaviour
{
	public enum Lang
	{
		ENGLISH,
		FRENCH,
		SPANISH
	}

	public static void Set (Lang nlang)
	{
		PlayerPrefs.SetInt ("lang", LangToInt (nlang));
	}

	public static Lang Get ()
	{
		return IntToLang (PlayerPrefs.GetInt ("lang", LangToInt (Lang.ENGLISH)));
	}

	public static bool IsSet ()
	{
		// Uses -1 as the unset marker, because Get returns English whether or not anything was
		// stored.
		return PlayerPrefs.GetInt ("lang", -1) != -1;
	}

	public static string Auto (string _english, string _french, string _spanish)
	{
		switch (Get ()) {
		case Lang.ENGLISH:
			return _english;
		case Lang.FRENCH:
			return _french;
		case Lang.SPANISH:
			return _spanish;
		}
		return _english;
	}

	public static int LangToInt (Lang l)
	{
		switch (l) {
		case Lang.ENGLISH:
			return 0;
		case Lang.FRENCH:
			return 1;
		case Lang.SPANISH:
			return 2;
		}
		return 0;
	}

	/// <summary>
	/// Unknown numbers fall back to English, so a bad stored value reads as English.
	/// </summary>
	public static Lang IntToLang (int i)
	{
		switch (i) {
		case 0:
			return Lang.ENGLISH;
		case 1:
			return Lang.FRENCH;
		case 2:
			return Lang.SPANISH;
		}
		return Lang.ENGLISH;
	}
}
