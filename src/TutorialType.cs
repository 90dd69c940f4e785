/// <summary>
/// Tutorial kinds: Map, valued 0, and GameRoom, valued 1.
/// </summary>
public enum TutorialType
{
	Map,
	GameRoom
}
