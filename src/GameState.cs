/// <summary>
/// Game phases from Load to WinBonus, valued 0 to 4 in order.
/// </summary>
public enum GameState
{
	Load,
	Map,
	InGame,
	Win,
	WinBonus
}
