/*
 * Checks the game's rules one at a time, without playing through scenes: the binary save format,
 * refilling lives over time, grid bounds for level data and the size of each world. The assembly
 * attribute turns off parallel test runs, because tests in both classes share static state such as
 * PlayerPrefs and Console.Out.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class RuleTests {
	/// <summary>
	/// A different serializable type with a field of the same name, used to show that bytes from
	/// another type are not read as a save.
	/// </summary>
	[Serializable]
	class Impostor {
		public int best_easy = 7;
	}

	[Fact]
	public void StorableRoundTripsAndUnreadableOrForeignBytesGiveNothing () {
		StorableV1 saved = StorableV1.FromBytes (new StorableV1 { best_easy = 3, best_normal = 5, best_normal2 = 9 }.ToBytes ());
		Assert.Equal ((3, 5, 9), (saved.best_easy, saved.best_normal, saved.best_normal2));

		// Three arbitrary bytes are not a valid save, so the result is null.
		Assert.Null (StorableV1.FromBytes (new byte[] { 1, 2, 3 }));
		MemoryStream foreign = new MemoryStream ();
		new BinaryFormatter ().Serialize (foreign, new Impostor ());
		Assert.Null (StorableV1.FromBytes (foreign.ToArray ()));
	}

	[Fact]
	public void LifeTextGivesBackOneLifeEachPeriodAndMovesTheStartOn () {
		PlayerPrefs.DeleteAll ();
		PlayerPrefs.SetInt ("life", 1);
		// Two full refill periods plus 10 seconds have passed since the start time.
		long start = LifeText.time () - 2 * LifeText.REFILL_PERIOD - 10;
		PlayerPrefs.SetString ("life_start_time", string.Empty + start);
		GameObject lives = new GameObject ("Lives");
		lives.AddComponent<TextMesh> ();
		lives.AddComponent<LifeText> ();
		Engine.Frame ();
		Assert.Equal (3, PlayerPrefs.GetInt ("life"));
		// One frame adds two lives, going from 1 to 3, and moves the start time forward by exactly
		// two periods, keeping the 10 leftover seconds.
		Assert.Equal (string.Empty + (start + 2 * LifeText.REFILL_PERIOD), PlayerPrefs.GetString ("life_start_time"));
		Assert.EndsWith ("3", lives.GetComponent<TextMesh> ().text);

		PlayerPrefs.SetString ("life_start_time", string.Empty + (LifeText.time () - 9 * LifeText.REFILL_PERIOD));
		Engine.Frame ();
		// Nine periods' worth of refills stops at LIFE_MAX.
		Assert.Equal (LifeText.LIFE_MAX, PlayerPrefs.GetInt ("life"));
	}

	[Fact]
	public void BallKindIsNoneOutsideTheGrid () {
		// A single row of 11 cells: 1 reads RED and the final 5 reads BLACK.
		Level level = new Level (new int[,] { { 1, 2, 3, 4, 5, 0, 0, 0, 0, 0, 5 } });
		Assert.Equal (Ball.Kind.RED, level.ballKind (0, 0));
		Assert.Equal (Ball.Kind.BLACK, level.ballKind (10, 0));
		// Column 11, column -1 and row 1 all lie outside the grid and give NONE.
		Assert.Equal (Ball.Kind.NONE, level.ballKind (11, 0));
		Assert.Equal (Ball.Kind.NONE, level.ballKind (-1, 0));
		Assert.Equal (Ball.Kind.NONE, level.ballKind (0, 1));
	}

	[Fact]
	public void EachWorldHasTenLevelsNumberedFromOne () {
		foreach (World.Worlds w in Enum.GetValues (typeof (World.Worlds)))
			Assert.Equal (10, World.GetWorld (w).Count ());
		World easy = World.GetWorld (World.Worlds.REALLY_EASY);
		// Levels are numbered 1 to 10: 0 and 11 do not exist.
		Assert.Equal ((false, true, true, false), (easy.Exists (0), easy.Exists (1), easy.Exists (10), easy.Exists (11)));
	}
}
