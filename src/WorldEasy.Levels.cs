public partial class WorldEasy {
	/// <summary>
	/// Two or three colours hanging from a red top row: a red ball that reaches it drops them all.
	/// </summary>
	public override void Fill () {
		// Each row array lists 11 cells, and each Add appends the next level.
		list.Add (new Level (new int[,] {
			{1,1,1,1,1,1,1,1,1,1,1}
		}));
		list.Add (new Level (new int[,] {
			{2,2,1,1,1,1,1,1,1,2,2}
		}));
		// From this level on, the second row ends in 0, in line with Example's Board, which prints
		// odd rows with only 10 cells.
		list.Add (new Level (new int[,] {
			{1,1,1,1,1,1,1,1,1,1,1},
			{2,2,0,0,0,0,0,0,2,2,0}
		}));
		list.Add (new Level (new int[,] {
			{1,1,1,1,1,1,1,1,1,1,1},
			{2,2,0,0,0,0,0,0,3,3,0}
		}));
		// The same layout as the third level.
		list.Add (new Level (new int[,] {
			{1,1,1,1,1,1,1,1,1,1,1},
			{2,2,0,0,0,0,0,0,2,2,0}
		}));
		list.Add (new Level (new int[,] {
			{1,1,1,1,1,1,1,1,1,1,1},
			{3,3,0,0,0,0,0,0,2,2,0},
			{3,3,2,0,0,0,0,0,2,2,2}
		}));
		list.Add (new Level (new int[,] {
			{1,1,1,1,1,1,1,1,1,1,1},
			{2,2,0,0,0,0,0,0,2,2,0},
			{3,3,3,0,0,0,0,0,2,2,3}
		}));
		list.Add (new Level (new int[,] {
			{1,1,1,1,1,1,1,1,1,1,1},
			{2,2,0,0,0,0,0,0,3,3,0},
			{2,2,2,0,0,0,0,0,3,3,3}
		}));
		// Four rows deep, the most in this world.
		list.Add (new Level (new int[,] {
			{1,1,1,1,1,1,1,1,1,1,1},
			{3,3,0,0,0,0,0,0,3,3,0},
			{2,2,2,0,0,0,0,0,3,3,3},
			{3,3,0,0,0,0,0,0,3,3,0}
		}));
		list.Add (new Level (new int[,] {
			{1,1,1,1,1,1,1,1,1,1,1},
			{2,2,0,0,0,0,0,0,2,2,0},
			{2,2,2,0,0,0,0,0,3,3,2},
			{3,3,0,0,0,0,0,0,3,3,0}
		}));
	}
}
