/*
 * Answers which cells hold balls through a predicate: the first five rows by default, a supplied
 * delegate, or a grid indexed [row, column] where 1 marks a ball.
 */
using UnityEngine;

public class Level
{
	public delegate bool IsBall(int x, int y);
	public IsBall isBall;

	int[,] grid;

	public Level ()
	{
		isBall = new IsBall ((x, y) => {
			if (y < 5)
				return true;
			else
				return false;
		});
	}

	public Level (IsBall isBall)
	{
		this.isBall = isBall;
	}

	public Level (int[,] grid)
	{
		this.grid = grid;

		this.isBall = new IsBall ((x, y) => {
			if (y >= grid.GetLength (0))
				return false;
			return (grid [y, x] == 1) ? true : false;
		});
	}

	public Ball.Kind ballKind (int x, int y)
	{
		// Out-of-range cells give NONE, with the width fixed at 11 columns.
		if (x < 0 || x >= 11 || y < 0 || y >= grid.GetLength (0))
			return Ball.Kind.NONE;

		return Ball.KindFromId (grid [y, x]);
	}
}
