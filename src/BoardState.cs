/// <summary>
/// String keys for the board's move phases, such as swap, matches and drop, and for level states
/// (play, complete, failed) held in levelState.
/// </summary>
public class BoardState
{
	public const string SWAP = "swap";

	public const string MATCHES = "matches";

	public const string SWAP_BACK = "swap_back";

	public const string DROP = "drop";

	public const string DROP_MATCHES = "drop_matches";

	public const string MOVE_COMPLETE = "move_complete";

	public const string AFFECT_ABOVE = "affectAbove";

	public const string LEVEL_COMPLETE = "levelCompelete";

	public const string LEVEL_FAILED = "levelFailed";

	public const string LEVEL_PLAY = "levelPlay";
}
