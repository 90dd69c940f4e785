/*
 * Finds a move that would make a match and, when the board has none, shuffles the plain gems until
 * one exists. lookForPossibles scans each cell with possibleMatch, which tries six swap patterns
 * through matchPattern and then the combo and match_5 cases. The first hit leaves its gems in the
 * board's hintArray. UpdateBoard gathers the shufflable gems, scatters them with a tween, may
 * recolour three, then tries random layouts. ReturnToPlace later flies every gem to whatever cell
 * it ended in.
 */
using DG.Tweening;
using UnityEngine;
using System.Collections.Generic;

public class ShuffleManager
{
    private Board _board;
    private GridElement[,] gemArray;
    private List<BaseGemObject> _shuffleObjects;

    public ShuffleManager(Board board)
    {
        this._board = board;
        // Cached here and refreshed in lookForPossibles; ShuffleObjects reads this cached array.
        this.gemArray = _board.gemArray;
    }

    public bool lookForPossibles()
    {
        // hintArray is cleared first and filled only by a successful check, so it is empty when
        // this returns false.
        _board.hintArray.Clear();
        this.gemArray = this._board.gemArray;

        // Loops use the level's height and width, rows first, and stop at the first cell with a
        // possible move.
        for (int i = 0; i < _board.CurrentLevel.GetGridHeigth(); i++)
        {
            for (int j = 0; j < _board.CurrentLevel.GetGridWidth(); j++)
            {
                BaseGemObject gameObject = _board.getObject(i, j);
                if (gameObject == null || gameObject.canMatch == false) continue;

                if (possibleMatch(i, j, gameObject))
                {
                    return true;
                }
            }
        }
        return false;
    }



    /// <summary>
    /// Offsets are (row, col) from the gem. In pattern 1, the gem two columns right must share the
    /// colour (mustHave) and the gap between must be movable (whiteDot). A same-coloured movable
    /// gem just above or below the gap could then swap in to make three in a row. Patterns 2 to 6
    /// are the same idea turned vertical, or with the pair adjacent and the gap at either end.
    /// </summary>
    public bool possibleMatch(int row, int col, BaseGemObject gameObject)
    {
        int[,] mustHave1 = new int[1, 2] { { 0, 2 } };
        int[,] needOne1 = new int[2, 2] { { -1, 1 }, { 1, 1 } };
        int[,] whiteDot1 = new int[1, 2] { { 0, 1 } };
        if (matchPattern(row, col, mustHave1, needOne1, whiteDot1))
        {
            return true;
        }

        int[,] mustHave2 = new int[1, 2] { { 2, 0 } };
        int[,] needOne2 = new int[2, 2] { { 1, -1 }, { 1, 1 } };
        int[,] whiteDot2 = new int[1, 2] { { 1, 0 } };
        if (matchPattern(row, col, mustHave2, needOne2, whiteDot2))
        {
            return true;
        }
        int[,] mustHave3 = new int[1, 2] { { 1, 0 } };
        int[,] needOne3 = new int[3, 2] { { -2, 0 }, { -1, -1 }, { -1, 1 } };
        int[,] whiteDot3 = new int[1, 2] { { -1, 0 } };
        if (matchPattern(row, col, mustHave3, needOne3, whiteDot3))
        {
            return true;
        }

        int[,] mustHave4 = new int[1, 2] { { 1, 0 } };
        int[,] needOne4 = new int[3, 2] { { 2, -1 }, { 2, 1 }, { 3, 0 } };
        int[,] whiteDot4 = new int[1, 2] { { 2, 0 } };
        if (matchPattern(row, col, mustHave4, needOne4, whiteDot4))
        {
            return true;
        }

        int[,] mustHave5 = new int[1, 2] { { 0, 1 } };
        int[,] needOne5 = new int[3, 2] { { 0, -2 }, { -1, -1 }, { 1, -1 } };
        int[,] whiteDot5 = new int[1, 2] { { 0, -1 } };
        if (matchPattern(row, col, mustHave5, needOne5, whiteDot5))
        {
            return true;
        }

        int[,] mustHave6 = new int[1, 2] { { 0, 1 } };
        int[,] needOne6 = new int[3, 2] { { -1, 2 }, { 1, 2 }, { 0, 3 } };
        int[,] whiteDot6 = new int[1, 2] { { 0, 2 } };
        if (matchPattern(row, col, mustHave6, needOne6, whiteDot6))
        {
            return true;
        }


        // A combination gem counts as a move when isNeighborCombo returns a gem not marked
        // isLiana; both are hinted.
        if (gameObject.isCombo())
        {
            BaseGemObject combo = gameObject.isNeighborCombo();
            if (combo && !combo.isLiana)
            {
                _board.hintArray.Add(combo);
                _board.hintArray.Add(gameObject);
                return true;
            }
        }

        // A match_5 gem not marked isLiana counts as a move when isNeighborColor returns a gem;
        // both are hinted.
        if (gameObject.Type == "match_5" && !gameObject.isLiana)
        {
            BaseGemObject match5 = gameObject.isNeighborColor();
            if (match5 != null)
            {
                _board.hintArray.Add(match5);
                _board.hintArray.Add(gameObject);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Fails at once when the origin has no colour. Otherwise the gap must be movable and every
    /// mustHave cell must share the colour. The first needOne cell that shares the colour and can
    /// move then becomes the hint, stored as mover, first mustHave cell, origin.
    /// </summary>
    public bool matchPattern(int row, int col, int[,] mustHave, int[,] needOne, int[,] whiteDot)
    {
        string color = _board.gemArray[row, col].baseObject.color;
        if (string.IsNullOrEmpty(color)) return false;
        int i;

        // Only the first gap cell is checked.
        if (whiteDot.GetLength(0) > 0 && !matchSwap(row + whiteDot[0, 0], col + whiteDot[0, 1]))
        {
            return false;
        }

        for (i = 0; i < mustHave.GetLength(0); i++)
        {
            if (!matchType(row + mustHave[i, 0], col + mustHave[i, 1], color))
            {
                return false;
            }
        }

        for (i = 0; i < needOne.GetLength(0); i++)
        {
            if (matchType(row + needOne[i, 0], col + needOne[i, 1], color))
            {
                if (matchSwap(row + needOne[i, 0], col + needOne[i, 1]))
                {

                    // These cells are indexed directly only after getObject returned a gem for
                    // them through matchType.
                    _board.hintArray.Add(_board.gemArray[row + needOne[i, 0], col + needOne[i, 1]].baseObject);
                    _board.hintArray.Add(_board.gemArray[row + mustHave[0, 0], col + mustHave[0, 1]].baseObject);
                    _board.hintArray.Add(_board.gemArray[row, col].baseObject);
                    return true;
                }
            }
        }

        return false;
    }

    public bool matchType(int row, int col, string type)
    {
        BaseGemObject gameObject = _board.getObject(row, col);
        // Colours only compare for objects that canMatch and have a non-empty colour, so
        // uncoloured objects never pair up.
        return gameObject && gameObject.canMatch && !string.IsNullOrEmpty(gameObject.color) && gameObject.color == type;
    }

    public bool matchSwap(int row, int col)
    {
        BaseGemObject gameObject = _board.getObject(row, col);

        // Any object that canMove counts, whatever its colour.
        return gameObject && gameObject.canMove;
    }

    /// <summary>
    /// Lifts the gems out with an animation, then retries random layouts, one for each fixed time
    /// step in a second (whatever the frame rate or time scale). It returns false when none
    /// produced a move and leaves the original layout in place.
    /// </summary>
    public bool UpdateBoard()
    {
        List<BaseGemObject> list;
        _shuffleObjects = ShuffleObjects();
        startAnimation();
        // Recolouring happens before the tries, so the changed colours take part in every layout
        // tested.
        cheatColor();
        // With Time.fixedDeltaTime at 0.02, elapsed runs 0.02, 0.04 and on to just under 1, about
        // 49 attempts; a larger fixed step means fewer.
        for (float elapsed = Time.fixedDeltaTime; elapsed < 1f; elapsed += Time.fixedDeltaTime)
        {
            // Each try starts from the original layout: gem i goes to the cell of list[i], and if
            // no move is found the reverse call puts each gem back.
            list = ObjectUtil.Shuffle<BaseGemObject>(_shuffleObjects, true);

            putObjects(_shuffleObjects, list);
            if (lookForPossibles())
            {
                return true;
            }
            putObjects(list, _shuffleObjects);
        }
        return false;
    }
    /// <summary>
    /// Does nothing if any colour already appears three times. Otherwise it recolours the first
    /// three gems with the level's current random colour, one colour for all three.
    /// </summary>
    public void cheatColor()
    {

        Dictionary<string, int> counts = new Dictionary<string, int>();
        foreach (var gem in _shuffleObjects)
        {
            if (counts.ContainsKey(gem.color))
                counts[gem.color]++;
            else
                counts.Add(gem.color, 1);

            if (counts[gem.color] >= 3)
                return;
        }
        if (_shuffleObjects.Count >= 3)
        {
            for (int i = 0; i < 3; i++)
                _shuffleObjects[i].ChangeColor(ColorManager.randomColor);
        }
        else Debug.Log("Мало фишек");
    }
    /// <summary>
    /// Each gem tweens for one second toward a random point near the board offset's position; the
    /// integer Random.Range gives -100 to 99 on each axis.
    /// </summary>
    private void startAnimation()
    {
        Vector3 center = _board.offset.transform.localPosition;
        foreach (BaseGemObject gem in _shuffleObjects)
        {

            DOTween.To(() => gem.transform.localPosition,
                x => gem.transform.localPosition = x,
                new Vector3(center.x + Random.Range(-100, 100), center.y + Random.Range(-100, 100))
               , 1f);
        }

        // ReturnToPlace runs at 1.2 seconds, after the scatter tween and after UpdateBoard's loop
        // has already settled the layout synchronously.
        Singleton<GameManager>.Instance.juggler.delayCall(this.ReturnToPlace, 1.2f);
    }

    /// <summary>
    /// Gem i of gems takes the cell whose key belongs to gem i of places. Both lists are assumed
    /// to be the same length.
    /// </summary>
    private void putObjects(List<BaseGemObject> gems, List<BaseGemObject> places)
    {
        int i = 0;
        List<int> keys = new List<int>();

        // All target keys are collected before any gem moves, so every target comes from the
        // layout as it stood when the call began.
        foreach (BaseGemObject gameObject in places)
        {
            keys.Add(gameObject.key);
        }

        for (; i < keys.Count; i++)
        {
            BaseGemObject gameObject = gems[i];
            RowColPoint rowColPoint = _board.getRowColByKey(keys[i]);
            gameObject.row = rowColPoint.row;
            gameObject.col = rowColPoint.col;
            _board.AddToGemArray(gameObject);
        }
    }

    /// <summary>
    /// Reads each gem's row and col at call time, so gems fly to the cells of the layout
    /// UpdateBoard left in place.
    /// </summary>
    private void ReturnToPlace()
    {
        foreach (BaseGemObject gem in _shuffleObjects)
        {
            Vector3 pos = _board.gemArray[gem.row, gem.col].transform.localPosition;
            gem.Motion(pos.x, pos.y);
        }
    }
    /// <summary>
    /// Only objects of type Gem on cells without liana are shuffled; other objects keep their
    /// cells.
    /// </summary>
    private List<BaseGemObject> ShuffleObjects()
    {
        List<BaseGemObject> list = new List<BaseGemObject>();
        GridElement element;
        GridElement[,] grid = gemArray;

        var iLen = grid.GetLength(0);
        var jLen = grid.GetLength(1);
        for (int i = 0; i < iLen; i++)
        {
            for (int j = 0; j < jLen; j++)
            {
                element = grid[i, j];
                if (element != null && element.baseObject != null && element.baseObject.Type == "Gem" && element.liana == null)
                {
                    list.Add(element.baseObject);
                }

            }
        }

        return list;
    }
}
