/*
 * Advances Intent.level_id and shows a loading object. After two seconds it loads the game scene
 * if the current world has the new id, otherwise the level list.
 */
using UnityEngine;
using System.Collections;

public class GoNextLevel : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}

	void OnMouseUp() {
		Intent.level_id++;

		Instantiate(Resources.Load("loading"), Vector2.zero, Quaternion.identity);

		StartCoroutine(MoveOn());
	}
	

	IEnumerator MoveOn() {
		yield return new WaitForSeconds(2f);
		if (Intent.GetWorld().Exists(Intent.level_id)) {
			Application.LoadLevel("game");
		} else {
			Application.LoadLevel("levels");
		}
	}
}
