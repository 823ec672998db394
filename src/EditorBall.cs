/*
 * A level-editor cell showing one of five colours or nothing. Toggle cycles RED, GREEN, YELLOW,
 * BLUE, BLACK, NONE and back to RED. A new cell starts with the kind that was last chosen on any
 * cell.
 */
using UnityEngine;

public class EditorBall : MonoBehaviour {
	
	/// <summary>
	/// This is static, so it is shared by every cell and keeps its value between scene loads.
	/// </summary>
	public static Ball.Kind lastUsed = Ball.Kind.RED;

	public Ball.Kind kind;

	public Sprite red, blue, yellow, green, black;

	void Start () {
		kind = lastUsed;
		UpdateSprite();
	}

	/// <summary>
	/// Kinds outside the cycle, such as ANY or EXPLOSIVE, stay unchanged but still become lastUsed.
	/// </summary>
	public void Toggle() {
		switch (kind) {
		case Ball.Kind.RED:
			kind = Ball.Kind.GREEN;
			break;
		case Ball.Kind.GREEN:
			kind = Ball.Kind.YELLOW;
			break;
		case Ball.Kind.YELLOW:
			kind = Ball.Kind.BLUE;
			break;
		case Ball.Kind.BLUE:
			kind = Ball.Kind.BLACK;
			break;
		case Ball.Kind.BLACK:
			kind = Ball.Kind.NONE;
			break;
		case Ball.Kind.NONE:
			kind = Ball.Kind.RED;
			break;
		}
		lastUsed = kind;
		UpdateSprite();
	}

	public void SetKind(Ball.Kind kind) {
		this.kind = kind;
		lastUsed = kind;
		UpdateSprite();
	}

	void UpdateSprite() {
		switch (kind) {
		case Ball.Kind.RED:
			GetComponent<SpriteRenderer> ().sprite = red;
			break;
		case Ball.Kind.BLUE:
			GetComponent<SpriteRenderer> ().sprite = blue;
			break;
		case Ball.Kind.YELLOW:
			GetComponent<SpriteRenderer> ().sprite = yellow;
			break;
		case Ball.Kind.GREEN:
			GetComponent<SpriteRenderer> ().sprite = green;
			break;
		case Ball.Kind.BLACK:
			GetComponent<SpriteRenderer> ().sprite = black;
			break;
		// NONE clears the sprite so the cell shows blank.
		case Ball.Kind.NONE:
			GetComponent<SpriteRenderer> ().sprite = null;
			break;
		}
	}
}
