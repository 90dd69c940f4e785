/// <summary>
/// Overrides result checking for timed play. It only dispatches the valid-move events and, while
/// the level is in play, looks for remaining moves. It never tests for a win or a failure here and
/// does not consult the base class's result latch.
/// </summary>
public class PostManagerTime : PostManager
{
    public PostManagerTime(Board board) : base(board)
    {
    }

    protected override void checkResult()
    {
        if (Swap)
        {
            Swap = false;
            if (levelState == BoardState.LEVEL_PLAY)
            {
                ValidMoveComplete = false;
                _board.eventDispatcher.dispatchEventWith(BoardEvent.VALID_MOVE_COMPLETE);
                if (!ValidMoveComplete)
                {
                    _board.eventDispatcher.dispatchEventWith(BoardEvent.VALID_MOVE_COMPLETE_FIRST);
                }
            }
        }
        else if (ValidMoveComplete)
        {
            ValidMoveComplete = false;
            if (this.levelState == BoardState.LEVEL_PLAY)
            {
                _board.eventDispatcher.dispatchEventWith(BoardEvent.VALID_MOVE_COMPLETE_FIRST);
            }
        }

        if (this.levelState == BoardState.LEVEL_PLAY)
        {
            CheckLookForPossible();
        }
    }
}
