/*
 * Clicking this object loads the load_save scene at once.
 */
using UnityEngine;

public class GoLoadSaveScene : MonoBehaviour {



	void Start () {
	
	}

	
	void OnMouseUp () {
	
		Application.LoadLevel("load_save");	
	
	}
}
