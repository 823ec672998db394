/*
 * Static shared state for the chosen level, world and game mode; GetWorld logs an error in arcade
 * mode but still returns the world.
 */
using UnityEngine;

public class Intent
{
	public static int level_id = 1;
	private static World world = World.GetWorld (World.Worlds.REALLY_EASY);
	public static GameMode gameMode = GameMode.NORMAL;

	static public World GetWorld ()
	{
		if (gameMode == GameMode.ARCADE)
			Debug.LogError("Trying to get world while in arcade mode");
		return world;
	}
	
	static public void SetWorld (World _world)
	{
		world = _world;
	}
}
