/// <summary>
/// Holds the string names of board events as static fields: matches, moves, steps, goals,
/// destruction, purchases, time, win, loss and pausing. Code can refer to one shared field instead
/// of repeating a literal. The values are plain strings, so they match only exactly, casing
/// included.
/// </summary>
public class BoardEvent
{
    public static string MATCH = "match";
    public static string MOVE_COMPLETE = "moveCompete";
    public static string VALID_MOVE_COMPLETE = "validMoveCompete";
    public static string VALID_MOVE_COMPLETE_FIRST = "validMoveCompeteFirst";
    public static string NO_MORE_MOVES = "noMoreMoves";
    public static string STEP = "step";
    public static string UPDATE_GOALS = "UpdateGoals";
    public static string DESTRUCTION = "destruction";
    public static string BUY_FIVE_STEP = "BuyFiveStep";
    public static string DROP_OBJECT_COLLECT = "dropObjectCollect";
    public static string SWAP = "swap";
    public static string TIME_CHANGE = "timeChange";
    public static string LEVEL_FAILED = "LevelFailed";
    public static string LEVEL_WIN = "LevelWin";
    public static string BOARD_PAUSE = "BoardPause";
    public static string BOARD_REMOVE_PAUSE = "BoardRemovePause";
}
