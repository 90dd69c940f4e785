/*
 * Keeps UpElement objects appearing on levels configured for them. The constructor reads the
 * level's UpElement interval and maxCount and listens for VALID_MOVE_COMPLETE. After each valid
 * move, DoWeNeedUpElement decides whether one is due, and RespawnUpElement turns one eligible cell
 * into an UpElement.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpManager
{
    public Board _board;
    public int countOnBoard;
    public int RespawnInterval;

    public bool isLevelUpElement;

    public UpManager(Board board)
    {
        _board = board;
        // The listener stays until removeListener is called, even after reset.
        _board.eventDispatcher.addEventListener(BoardEvent.VALID_MOVE_COMPLETE, onValidMoveComplete);

        if (_board.CurrentLevel.SettingObject.ContainsKey("UpElement"))
        {
            RespawnInterval = _board.CurrentLevel.SettingObject["UpElement"].interval;
            countOnBoard = _board.CurrentLevel.SettingObject["UpElement"].maxCount;
            isLevelUpElement = true;
        }

    }

    private void onValidMoveComplete(GameEvent Event)
    {
        if (DoWeNeedUpElement())
        {
            RespawnUpElement();
        }
    }

    /// <summary>
    /// True only when the level uses UpElements, the game is not complete, fewer than maxCount are
    /// on the board, and the step count is a multiple of the interval; with interval 3 that is
    /// steps 3, 6 and 9.
    /// </summary>
    public bool DoWeNeedUpElement()
    {
        if (isLevelUpElement && !_board._postManager.isGameComplete())
        {
            int countCurrent = GetCountUpElementOnBoard();
            if (countCurrent >= countOnBoard)
            {
                return false;
            }
            if (_board._limitManager.Step % RespawnInterval == 0)
            {
                return true;

            }
        }


        return false;

    }
    public int GetCountUpElementOnBoard()
    {
        int count = 0;
        GridElement[,] oArray = _board.gemArray;
        var iLen = oArray.GetLength(0);
        var jLen = oArray.GetLength(1);
        GridElement element;
        for (int i = 0; i < iLen; i++)
        {
            for (int j = 0; j < jLen; j++)
            {
                element = oArray[i, j];
                if (element != null && element.baseObject != null && element.baseObject.Type == "UpElement")
                {
                    count++;
                }

            }
        }

        return count;

    }


    /// <summary>
    /// Candidates are the level's configured UpElement spots, shuffled so the choice is random; at
    /// most one, the first now holding some other object, is replaced per call. resettle and the
    /// ValidMoveComplete flag run even when no cell qualified.
    /// </summary>
    private void RespawnUpElement()
    {
        List<Grid> cells = new List<Grid>();
        foreach (var grid in _board.CurrentLevel.grid)
        {
            if (grid.Value.obj.type == "UpElement")
                cells.Add(grid.Value);
        }
        cells = ObjectUtil.Shuffle(cells, false);

        foreach (var point in cells)
        {
            BaseGemObject obj = _board.getObject(point.i, point.j);
            if (obj && obj.Type != "UpElement")
            {
                GameObjectFactoryData data = new GameObjectFactoryData(point.i, point.j, point.obj.type, point.obj.color, null);
                BaseGemObject baseObj = _board.SelectBaseGem(data);
                _board.ObjectReplacement(obj, baseObj);
                break;
            }
        }
        _board.resettle();
        _board._postManager.ValidMoveComplete = true;
       
    }

    /// <summary>
    /// Clears the configuration, so DoWeNeedUpElement returns false afterwards.
    /// </summary>
    public void reset()
    {
        countOnBoard = 0;
        RespawnInterval = 0;
        isLevelUpElement = false;

    }
    public void removeListener()
    {
        _board.eventDispatcher.removeEventListener(BoardEvent.VALID_MOVE_COMPLETE, onValidMoveComplete);
    }
    public void dispose()
    {

    }
}
