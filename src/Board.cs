/*
 * Slides the board toward targetY by speed each physics step, snapping when within one step. It
 * starts 5 units above its target: 22 in arcade, otherwise 5.5. MoveDown lowers the target by 1,
 * and GetOut sends it to 22.
 */
using UnityEngine;

public class Board : MonoBehaviour {

	float targetY;
	public float speed;

	void Start () {
		if (Intent.gameMode == GameMode.ARCADE) {
			targetY = 22;
		} else {
			targetY = 5.5f;
		}

		Vector2 changed = transform.position;
		changed.y = targetY + 5;

		transform.position = changed;
	}
	
	void FixedUpdate () {
		Vector2 pos = transform.position;

		if (Mathf.Abs(targetY - pos.y) <= speed) {
			pos.y = targetY;
		} else if (pos.y > targetY) {
			pos.y -= speed;
		} else if (pos.y < targetY) {
			pos.y += speed;
		}

		transform.position = pos;
	}

	public void MoveDown() {
		targetY = targetY - 1;
	}


	public void GetOut() {
		targetY = 22;
	}
}
