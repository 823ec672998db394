using UnityEngine;

public class GoLeaderboard : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	void OnMouseUp() {
		// Signs in first. The leaderboard opens only on success.
		Social.localUser.Authenticate((bool success) => {
			if (success) {
				Social.ShowLeaderboardUI();
			}
		});
	}
}
