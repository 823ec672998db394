using UnityEngine;

public class LifeText : MonoBehaviour {
	public const int LIFE_MAX = 5;
	/// <summary>
	/// Seconds for one life to come back.
	/// </summary>
	public const long REFILL_PERIOD = 20 * 60;

	void Start () {
	}

	/// <summary>
	/// The clock in whole seconds, as stored in "life_start_time".
	/// </summary>
	public static long time () {
		return System.DateTimeOffset.UtcNow.ToUnixTimeSeconds ();
	}

	/// <summary>
	/// The refill clock's start, as Party stores it; now when nothing is stored.
	/// </summary>
	static long StartTime () {
		return long.Parse (PlayerPrefs.GetString ("life_start_time", string.Empty + time ()));
	}

	void Update () {
		int life = PlayerPrefs.GetInt ("life", LIFE_MAX);
		if (life < LIFE_MAX) {
			// One life back for each whole period since the start time, which moves on by as much.
			long start = StartTime ();
			long periods = (time () - start) / REFILL_PERIOD;
			if (periods > 0) {
				life = (int) System.Math.Min (LIFE_MAX, life + periods);
				PlayerPrefs.SetString ("life_start_time", string.Empty + (start + periods * REFILL_PERIOD));
				PlayerPrefs.SetInt ("life", life);
			}
		}
		SetLife (life);
	}

	public void SetLife (int life) {
		GetComponent<TextMesh> ().text = Language.Auto ("Lives : ", "Vies : ", "Vidas : ") + life;
	}

	/// <summary>
	/// There are no device notifications here: it logs when the lives will be full again.
	/// </summary>
	public static void ActivateNotification () {
		long start = StartTime ();
		int missing = LIFE_MAX - PlayerPrefs.GetInt ("life", LIFE_MAX);
		Debug.Log ("Lives full again at " + (start + missing * REFILL_PERIOD));
	}
}
