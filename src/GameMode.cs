/// <summary>
/// The two ways a game is played; SelectLevel always sets NORMAL.
/// </summary>
public enum GameMode {
	NORMAL,
	ARCADE
}
