/*
 * When clicked, sets arcade mode, shows the loading object, and loads the game scene two seconds
 * later.
 */
using UnityEngine;
using System.Collections;

public class GoArcade : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	void OnMouseUp () {
		// Sign-in is skipped only for players who refused before and never granted; Go runs
		// whether sign-in succeeds or not.
		if (PlayerPrefs.GetInt("gpg_refused") == 0 || PlayerPrefs.GetInt("HasGrantedAtLeastOnce") == 1){
		Social.localUser.Authenticate((bool success) =>
		{
			Go();
		});
		} else {
			Go();
		}
	}
	
	void Go(){
		Intent.gameMode = GameMode.ARCADE;	
		Instantiate(Resources.Load("loading"),new Vector3(0,0,-10),Quaternion.identity);
		StartCoroutine(MoveOn ());
	}
	
	IEnumerator MoveOn(){
		yield return new WaitForSeconds(2);	
		Application.LoadLevelAsync("game");
	}
}
