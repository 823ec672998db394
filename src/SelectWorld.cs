/*
 * World-select tile: it shows the world's completion percentage and, when clicked, loads the
 * levels scene in normal mode.
 */
using UnityEngine;

public class SelectWorld : MonoBehaviour {
	public World.Worlds world;

	// Use this for initialization
	void Start () {
	
		World w = World.GetWorld (world);
		// Integer percent truncates, e.g. a best of 7 out of 30 levels gives 23.
		transform.FindChild ("percent").GetComponent<IntTracker>().SetValue((int) (100f*w.BestSucceed()/w.Count()));
	}

	private void OnMouseUp() {
		Intent.gameMode = GameMode.NORMAL;
		Intent.SetWorld(World.GetWorld(world));
		Application.LoadLevelAsync("levels");
	}
}
