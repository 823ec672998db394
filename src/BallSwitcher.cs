using UnityEngine;

public class BallSwitcher : MonoBehaviour {
	// Use this for initialization
	void Start () {
	
	}
	
	void OnMouseDown () {
		// Tapping here asks Party to swap the ball.
		GameObject.Find("Party").GetComponent<Party>().SwitchBall();
	}
}
