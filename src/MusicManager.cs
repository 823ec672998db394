using UnityEngine;

public class MusicManager : MonoBehaviour {
	public AudioClip touched;
	public AudioClip win;

	/// <summary>
	/// Remembered in PlayerPrefs, so it holds across scenes and starts.
	/// </summary>
	public static bool mute {
		get { return PlayerPrefs.GetInt ("mute", 0) == 1; }
	}

	public static void toggle () {
		PlayerPrefs.SetInt ("mute", mute ? 0 : 1);
	}

	public void PlayTouched () {
		Play (touched);
	}

	public void PlayWin () {
		Play (win);
	}

	void Play (AudioClip clip) {
		if (!mute)
			GetComponent<AudioSource> ().PlayOneShot (clip);
	}
}
