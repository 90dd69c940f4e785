/*
 * Finds and resolves matches on the board's gem grid. Match drives one resolution pass: it gathers
 * gems queued by the board, the swapped pair's double combo, every line match from getAllMatches
 * and every gem whose JustKill accepts the swap. It destroys them through their grid cells and
 * then inserts any special gems built from the combos. Line matches come from flood-filling
 * same-colour groups (ConstructMatchList), measuring the row and column runs through each member
 * (FixMatchList) and keeping the highest-priority shape per group. isCombination and
 * hasMatchesOnBoard check cheaply whether a line of three already exists.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class MatchManager
{
    /// <summary>
    /// Board whose gemArray, getObject, queues and event dispatcher every search and destroy pass
    /// reads; it is set once in the constructor.
    /// </summary>
    private Board _board;
    private bool isSwaping;

    public MatchManager(Board board)
    {
        _board = board;
    }

    /// <summary>
    /// Returns true when at least one gem was queued for destruction, false otherwise. When the
    /// level is already complete and the board's destruction queue is still empty after
    /// addOneObjectsToExplode, it instead flags the win, asks for the win screen and returns false
    /// without scanning.
    /// </summary>
    public bool Match(BaseGemObject[] swapedObjects)
    {
        ComboMatches DoubleMatch = null;
        Queue<BaseGemObject> ArrayForDestruction = new Queue<BaseGemObject>();
        List<BaseGemObject> CreatedGems = new List<BaseGemObject>();
        
        if (_board._postManager.levelState == BoardState.LEVEL_COMPLETE)
        {
            // Once the level is complete, each pass asks the board to queue one more object to
            // explode; an empty queue after that means nothing is left, which ends the win
            // sequence.
            _board.addOneObjectsToExplode();
            if (_board.destructionQueue.Count <= 0)
            {
                _board._postManager.boardWinLevel = true;
                _board._postManager.checkShowWinlevel();
                return false;
            }
        }
        
        // Drains the board's destruction queue first, so gems queued elsewhere are destroyed in
        // this same pass and the board queue starts empty for the next one.
        BoardDestructionQueue(ArrayForDestruction);
        
        // Checks whether the swapped pair forms a special double combo; null means no such combo,
        // and the normal match search below runs either way.
        DoubleMatch = ComboMatches.DoubleComboMatchEffect(swapedObjects);
        if (DoubleMatch != null)
        {
            foreach (BaseGemObject matchedGem in DoubleMatch.matches)
            {
                // Each gem of the combo is enqueued once.
                matchedGem.OnlyBaseDestroyed = true;
                ArrayForDestruction.Enqueue(matchedGem);
            }

            // Each MATCH dispatch lets PostManager.onMatch score the combo and raise its
            // multiplier, so the double combo is scored before any line match of this pass.
            _board.eventDispatcher.dispatchEventWith(BoardEvent.MATCH, false, DoubleMatch);
        }

        {
            // match from 3+ gem
            // Each combo can create one special gem at its MainGem position, chosen by match type.
            List<ComboMatches> matchList = getAllMatches();
            foreach (ComboMatches combo in matchList)
            {
                List<BaseGemObject> matchedItems = combo.matches;

                // The special gem is only built here; it waits in CreatedGems and enters gemArray
                // only after the destroy loop below has run Destructor on the matched cells.
                BaseGemObject gem = CreateGemCombo(combo);
                if (gem)
                {
                    CreatedGems.Add(gem);
                }

                foreach (BaseGemObject matchedGem in matchedItems)
                {
                    // Contains keeps a gem already taken by the double combo or an earlier combo
                    // from being queued twice.
                    if (!ArrayForDestruction.Contains(matchedGem))
                    {
                        ArrayForDestruction.Enqueue(matchedGem);
                    }
                }

                _board.eventDispatcher.dispatchEventWith(BoardEvent.MATCH, false, combo);
            }

            {
                GridElement obj;
                GridElement[,] gemArray = _board.gemArray;
                {
                    int numRows = gemArray.GetLength(0);
                    int numCols = gemArray.GetLength(1);

                    for (int _row = 0; _row < numRows; _row++)
                    {
                        for (int _col = 0; _col < numCols; _col++)
                        {
                            obj = gemArray[_row, _col];
                            // Any gem whose JustKill returns true for this swap is queued as well,
                            // regardless of colour runs; these entries skip the Contains check
                            // used above.
                            if (obj && obj.baseObject && obj.baseObject.JustKill(swapedObjects))
                            {
                                ArrayForDestruction.Enqueue(obj.baseObject);
                            }
                        }
                    }

                    if (DoubleMatch != null)
                    {
                        // The double combo's own effect runs after every queue is filled and
                        // before anything is destroyed.
                        DoubleMatch.ComboEffect();
                    }

                    foreach (BaseGemObject gem in ArrayForDestruction)
                    {
                        // Destruction goes through the grid cell at the gem's current row and col
                        // rather than through the gem object.
                        _board.gemArray[gem.row, gem.col].Destructor(0);
                    }

                    foreach (BaseGemObject gem in CreatedGems)
                    {
                        _board.AddToGemArray(gem);
                    }

                    return ArrayForDestruction.Count > 0;
                }
            }
        }
    }

    /// <summary>
    /// Moves every non-null gem from the board's destructionQueue into the given queue in FIFO
    /// order; null entries are dropped and the board queue ends empty.
    /// </summary>
    public void BoardDestructionQueue(Queue<BaseGemObject> ArrayForDestruction)
    {
        BaseGemObject gem;
        Queue<BaseGemObject> items = _board.destructionQueue;
        while (items.Count > 0)
        {
            gem = items.Dequeue();
            if (gem)
            {
                ArrayForDestruction.Enqueue(gem);
            }
        }
    }

    /// <summary>
    /// Maps a combo's MatchType to the matching special gem type and asks the board to build it at
    /// the MainGem's row, col and colour. MATCH3 or any unlisted type yields null, so plain
    /// three-matches create nothing. MainGem must already be set, as getMatchList does.
    /// </summary>
    public BaseGemObject CreateGemCombo(ComboMatches combo)
    {
        string MatchType = combo.MatchType;
        BaseGemObject gem = null;
        if (MatchType == ComboMatches.MATCH4_COL)
        {
            gem = _board.SelectBaseGem(new GameObjectFactoryData(combo.MainGem.row, combo.MainGem.col, BaseGemObjectType.GEM_MATCH4_COL,
                combo.MainGem.color));
        }
        else if (MatchType == ComboMatches.MATCH4_ROW)
        {
            gem = _board.SelectBaseGem(new GameObjectFactoryData(combo.MainGem.row, combo.MainGem.col, BaseGemObjectType.GEM_MATCH4_ROW,combo.MainGem.color));
        }
        else if (MatchType == ComboMatches.MATCH_T)
        {
            gem = _board.SelectBaseGem(new GameObjectFactoryData(combo.MainGem.row, combo.MainGem.col, BaseGemObjectType.GEM_MATCH_T, combo.MainGem.color));
        }
        else if (MatchType == ComboMatches.MATCH_L)
        {
            gem = _board.SelectBaseGem(new GameObjectFactoryData(combo.MainGem.row, combo.MainGem.col, BaseGemObjectType.GEM_MATCH_L,combo.MainGem.color));
        }
        else if (MatchType == ComboMatches.MATCH5)
        {
            gem = _board.SelectBaseGem(new GameObjectFactoryData(combo.MainGem.row, combo.MainGem.col, BaseGemObjectType.GEM_MATCH5,combo.MainGem.color));
        }

        return gem;
    }

    /// <summary>
    /// Scans the grid row by row. Each unvisited matchable gem seeds a flood fill of its
    /// same-colour group, the whole group is marked in AllReadyComplete so its later cells are
    /// skipped, and getMatchList turns the group into at most one combo. For example, an L of five
    /// red gems yields one combo, seeded from the member met first in row-major order.
    /// </summary>
    private List<ComboMatches> getAllMatches()
    {
        // Used only as a visited set; the stored int value is never read.
        Dictionary<BaseGemObject, int> AllReadyComplete = new Dictionary<BaseGemObject, int>();
        List<BaseGemObject> _matchList = new List<BaseGemObject>();
        List<ComboMatches> comboMatchList = new List<ComboMatches>();
        GridElement gridElement;
        GridElement[,] gemArray = _board.gemArray;
        int numRows = gemArray.GetLength(0);
        int numCols = gemArray.GetLength(1);

        for (int _row = 0; _row < numRows; _row++)
        {
            for (int _col = 0; _col < numCols; _col++)
            {
                gridElement = gemArray[_row, _col];
                if (gridElement != null && gridElement.baseObject != null && gridElement.baseObject.canMatch &&
                    !AllReadyComplete.ContainsKey(gridElement.baseObject))
                {
                    _matchList = CheckForNearbyGem(gridElement.baseObject);
                    foreach (var match in _matchList)
                    {
                        AllReadyComplete[match] = 1;
                    }

                    ComboMatches matchCombo = getMatchList(_matchList);
                    if (matchCombo != null)
                    {
                        comboMatchList.Add(matchCombo);
                    }
                }
            }
        }

        return comboMatchList;
    }

    /// <summary>
    /// Runs FixMatchList on every gem of a connected group and folds the results with mergeMatch,
    /// so the group reports its strongest shape. A group with no run of three through any member
    /// returns null. The returned matches are only the runs through the winning gem, so group
    /// members outside those runs stay on the board.
    /// </summary>
    public ComboMatches getMatchList(List<BaseGemObject> matchList)
    {
        ComboMatches matchCombo = null;

        foreach (BaseGemObject gameObject in matchList)
        {
            ComboMatches combo = FixMatchList(gameObject);
            matchCombo = mergeMatch(matchCombo, combo);
        }


        if (matchCombo != null)
        {
            // in matches for creation gem  im select last move  gem
            matchCombo.MainGem = FindLastMoveGem(matchCombo);
            return matchCombo;
        }

        return null;
    }

    /// <summary>
    /// Picks the combo gem with the largest lastMove; because of &gt;=, a tie goes to the later gem
    /// in matches, and null entries are skipped.
    /// </summary>
    private BaseGemObject FindLastMoveGem(ComboMatches matchCombo)
    {
        float _LastMatch = 0;
        BaseGemObject _LastGem = null;
        foreach (BaseGemObject _gem  in matchCombo.matches)
        {
           if (_gem && _gem.lastMove >= _LastMatch)
           {
               _LastMatch = _gem.lastMove;
               _LastGem = _gem;
           }
        }

        return _LastGem;
    }

    /// <summary>
    /// A null on either side returns the other, so the first non-null combo seeds the fold in
    /// getMatchList.
    /// </summary>
    private ComboMatches mergeMatch(ComboMatches matchCombo, ComboMatches combo)
    {
        if (matchCombo == null)
        {
            return combo;
        }
        if (combo == null)
        {
            return matchCombo;
        }
        return mergeMatchType(matchCombo, combo);
    }

    private ComboMatches mergeMatchType(ComboMatches m, ComboMatches c)
    {
        // Keeps the combo whose MatchType has the smaller index in ComboMatches.PRIORITY; on an
        // equal index the newer combo c wins. For example, if PRIORITY lists MATCH5 before MATCH3,
        // a MATCH5 beats a MATCH3 from either side.
        return Array.IndexOf(ComboMatches.PRIORITY, m.MatchType) >=
               Array.IndexOf(ComboMatches.PRIORITY, c.MatchType) ?
            c : m;
    }

    /// <summary>
    /// Classifies the shape through one gem from its row run (hMatch) and column run (vMatch), each
    /// null unless at least three long. Any run of five or more gives ComboMatch5. Two runs sharing
    /// an end gem give ComboMatchL, and two runs crossing elsewhere give ComboMatchT. A lone row
    /// run of four gives ComboMatch4Col, a lone column run of four gives ComboMatch4Row, and
    /// anything else is MATCH3.
    /// </summary>
    public ComboMatches FixMatchList(BaseGemObject gameObject)
    {
        List<BaseGemObject> hMatch = getHorizontalMatch(gameObject);
        List<BaseGemObject> vMatch = getVerticalMatch(gameObject);

        int longest = 0;
        if (vMatch != null && vMatch.Count > 0)
        {
            longest = Mathf.Max(longest, vMatch.Count);
            // Sorting by row puts the run's ends at index 0 and Count - 1, which the L test below
            // relies on.
            vMatch.Sort( // form 1 to 9 
                delegate(BaseGemObject a, BaseGemObject b) { return a.row.CompareTo(b.row); }
            );
        }

        if (hMatch != null && hMatch.Count > 0)
        {
            longest = Mathf.Max(longest, hMatch.Count);
            hMatch.Sort( // form 1 to 9 
                delegate(BaseGemObject a, BaseGemObject b) { return a.col.CompareTo(b.col); }
                );
        }

        if (longest == 0)
        {
            return null;
        }

        ComboMatches matchCombo = null;
        if (longest >= 5)
        {
            matchCombo = new ComboMatch5();
        }
        else if (vMatch != null && hMatch != null)
        {
            // Example: a row run at (5,2),(5,3),(5,4) and a column run (5,2),(6,2),(7,2) share
            // hMatch[0] and vMatch[0], giving L. For the gem at (5,3) with a column run
            // (5,3),(6,3),(7,3), vMatch[0] is the middle of the row run, no end is shared, and it
            // is a T.
            if (hMatch[0] == vMatch[0] || hMatch[hMatch.Count - 1] == vMatch[0] ||
                hMatch[0] == vMatch[vMatch.Count - 1] || hMatch[hMatch.Count - 1] == vMatch[vMatch.Count - 1])
            {
                matchCombo = new ComboMatchL();
            }
            else
            {
                matchCombo = new ComboMatchT();
            }
        }
        else if (hMatch != null && hMatch.Count == 4)
        {
            matchCombo = new ComboMatch4Col();
        }
        else if (vMatch != null && vMatch.Count == 4)
        {
            matchCombo = new ComboMatch4Row();
        }
        else
        {
            matchCombo = new ComboMatches();
            matchCombo.MatchType = ComboMatches.MATCH3;
        }

        // The combined list reuses vMatch and appends the hMatch gems not already in it, so the
        // crossing gem appears once; when one run is null, the other list is used as is.
        matchCombo.matches = concatArrayWithoutDuplicate(vMatch, hMatch);

        return matchCombo;
    }

    /// <summary>
    /// Walks down and then up from the gem while neighbours are present, matchable and of the same
    /// colour. lowerRow and upperRow stop on the first cell that fails, so the run length is
    /// upperRow - lowerRow - 1. Example: a gem at row 5 with matches at rows 4 and 6 stops at 3 and
    /// 7; 7 - 3 = 4 &gt; 3, so rows 4..6 are returned, while shorter runs return null.
    /// </summary>
    private List<BaseGemObject> getVerticalMatch(BaseGemObject gameObject)
    {
        int upperRow;
        int lowerRow;
        int row;

        lowerRow = gameObject.row - 1;
        BaseGemObject current;

        while (true)
        {
            current = _board.getObject(lowerRow, gameObject.col);
            if (!current || !current.canMatch || current.color != gameObject.color)
            {
                break;
            }

            lowerRow--;
        }

        upperRow = gameObject.row + 1;
        while (true)
        {
            current = _board.getObject(upperRow, gameObject.col);
            if (!current || !current.canMatch || current.color != gameObject.color)
            {
                break;
            }

            upperRow++;
        }

        if (upperRow - lowerRow > 3)
        {
            List<BaseGemObject> list = new List<BaseGemObject>();
            row = lowerRow + 1;

            while (row < upperRow)
            {
                current = _board.getObject(row, gameObject.col);
                list.Add(current);
                row++;
            }

            return list;
        }

        return null;
    }

    /// <summary>
    /// Same bounded walk as getVerticalMatch but along the row, returning the gems from lowerCol +
    /// 1 to upperCol - 1 when the run is at least three long, else null.
    /// </summary>
    private List<BaseGemObject> getHorizontalMatch(BaseGemObject gameObject)
    {
        int upperCol;
        int lowerCol;
        int col;

        lowerCol = gameObject.col - 1;
        BaseGemObject current;

        while (true)
        {
            current = _board.getObject(gameObject.row, lowerCol);
            if (!current || !current.canMatch || current.color != gameObject.color)
            {
                break;
            }

            lowerCol--;
        }

        upperCol = gameObject.col + 1;
        while (true)
        {
            current = _board.getObject(gameObject.row, upperCol);
            if (!current || !current.canMatch || current.color != gameObject.color)
            {
                break;
            }

            upperCol++;
        }

        if ((upperCol - lowerCol) > 3)
        {
            List<BaseGemObject> list = new List<BaseGemObject>();
            col = lowerCol + 1;
            while (col < upperCol)
            {
                current = _board.getObject(gameObject.row, col);
                list.Add(current);
                col++;
            }

            return list;
        }

        return null;
    }

    /// <summary>
    /// Appends the items of list2 that are missing from list1 into list1 itself and returns it, so
    /// the caller's first list is changed. If either list is null the other is returned as is, and
    /// two nulls give null.
    /// </summary>
    public static List<BaseGemObject> concatArrayWithoutDuplicate(List<BaseGemObject> list1, List<BaseGemObject> list2)
    {
        if (list1 == null)
        {
            return list2;
        }

        if (list2 == null)
        {
            return list1;
        }

        foreach (BaseGemObject current in list2)
        {
            if (list1.IndexOf(current) < 0)
            {
                list1.Add(current);
            }
        }

        return list1;
    }

    /// <summary>
    /// Returns the gem plus every gem reachable from it through same-colour matchable neighbours.
    /// </summary>
    public List<BaseGemObject> CheckForNearbyGem(BaseGemObject gem)
    {
        List<BaseGemObject> tempMatchList = new List<BaseGemObject>();
        ConstructMatchList(gem.color, gem, gem.row, gem.col, tempMatchList);
        return tempMatchList;
    }

    /// <summary>
    /// True when the gem already sits in a line of three of its colour: either two matches stacked
    /// on one side, or one on each side, vertically or horizontally. No swap is tried.
    /// </summary>
    public bool isCombination(BaseGemObject gameObject)
    {
        int row = gameObject.row;
        int col = gameObject.col;
        BaseGemObject above1 = _board.getObject(row - 1, col);
        BaseGemObject below1 = _board.getObject(row + 1, col);
        BaseGemObject above2 = _board.getObject(row - 2, col);
        BaseGemObject below2 = _board.getObject(row + 2, col);
        BaseGemObject right1 = _board.getObject(row, col + 1);
        BaseGemObject left1 = _board.getObject(row, col - 1);
        BaseGemObject right2 = _board.getObject(row, col + 2);
        BaseGemObject left2 = _board.getObject(row, col - 2);

        if (canMatchByColor(gameObject, above1))
        {
            if (canMatchByColor(gameObject, above2) || canMatchByColor(gameObject, below1))
            {
                return true;
            }
        }

        if (canMatchByColor(gameObject, below1))
        {
            if (canMatchByColor(gameObject, below2) || canMatchByColor(gameObject, above1))
            {
                return true;
            }
        }

        if (canMatchByColor(gameObject, right1))
        {
            if (canMatchByColor(gameObject, right2) || canMatchByColor(gameObject, left1))
            {
                return true;
            }
        }

        if (canMatchByColor(gameObject, left1))
        {
            if (canMatchByColor(gameObject, left2) || canMatchByColor(gameObject, right1))
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Stops at the first gem for which isCombination holds; a grid with no gems gives false.
    /// </summary>
    public bool hasMatchesOnBoard()
    {
        GridElement obj;
        GridElement[,] gemArray = _board.gemArray;
        int numRows = gemArray.GetLength(0);
        int numCols = gemArray.GetLength(1);

        for (int _row = 0; _row < numRows; _row++)
        {
            for (int _col = 0; _col < numCols; _col++)
            {
                obj = gemArray[_row, _col];
                if (obj && obj.baseObject)
                {
                    if (isCombination(obj.baseObject))
                    {
                        return true;
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Both gems must be present and matchable; a null neighbour always compares false.
    /// </summary>
    public bool canMatchByColor(BaseGemObject gameObject1, BaseGemObject gameObject2)
    {
        return (gameObject1 && gameObject2 && gameObject1.canMatch && gameObject2.canMatch &&
                gameObject1.color == gameObject2.color);
    }

    /// <summary>
    /// Recursive flood fill. A gem is added once, and only when its colour equals the seed colour
    /// and that colour is non-empty; each neighbour from getNeighbors that can match is then
    /// visited. The start gem is added without a canMatch test, so callers check it first, as
    /// getAllMatches does.
    /// </summary>
    public void ConstructMatchList(string color, BaseGemObject gem, int Row, int Col, List<BaseGemObject> MatchList)
    {
        if (gem == null)
        {
            return;
        }

        if (gem.color != color || string.IsNullOrEmpty(color))
        {
            return;
        }

        // The IndexOf visit check also stops the recursion from cycling between neighbours.
        if (MatchList.IndexOf(gem) > -1)
        {
            return;
        }

        MatchList.Add(gem);
        if (Row == gem.row || Col == gem.col)
        {
            foreach (BaseGemObject neighbor in _board.getNeighbors(gem))
            {
                if (neighbor != null && neighbor.canMatch)
                {
                    ConstructMatchList(color, neighbor, neighbor.row, neighbor.col, MatchList);
                }
            }
        }
    }

    public void dispose()
    {
    }
}
