/*
 * Tracks the outcome of a level from board events: it scores matches and destroyed gems, advances
 * mission goals and, after each completed move, decides whether the level is won, failed or still
 * in play. The constructor subscribes to MATCH, MOVE_COMPLETE, DESTRUCTION and SHUFFLE_FAIL, and
 * removeListener detaches them again. checkResult is the central step: it tests for a win,
 * dispatches the valid-move events, tests for failure and finally asks whether any move is left.
 * The private _checkResult latch stops further checks once a result is reached, until
 * addStepOutOfMoves or addStepAlarmClock reopens play.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;

public class PostManager
{
    /// <summary>
    /// Holds a BoardState constant; MatchManager reads it to start the end-of-level explosion
    /// sequence.
    /// </summary>
    public string levelState;
    protected Board _board;
    private int _step;
    public int score;
    /// <summary>
    /// Handshake flag around VALID_MOVE_COMPLETE: it is reset to false before the dispatch, and a
    /// listener may set it to true to postpone VALID_MOVE_COMPLETE_FIRST.
    /// </summary>
    public bool ValidMoveComplete;
    /// <summary>
    /// Consumed and cleared by checkResult; when true, checkResult dispatches the valid-move events
    /// for this move.
    /// </summary>
    public bool Swap;
    /// <summary>
    /// Latch set once the level is decided; checkResult returns at once while it is true.
    /// </summary>
    private bool _checkResult;
    
    // animate Win level
    public bool boardWinLevel;
    /// <summary>
    /// checkShowWinlevel dispatches WIN_LEVEL only when both this and boardWinLevel are true, so
    /// either side may finish first.
    /// </summary>
    public bool animateWinLevel;
    
    // outOfmove
    public int countOutOfMoves;
    public int bonusCoins;
    /// <summary>
    /// Reset to 1 on each MOVE_COMPLETE and raised by one per MATCH, so cascades within a move
    /// score higher. Example: two combos of three 10-point gems score 30 and then 60.
    /// </summary>
    public int _multiplier = 1;
    
    // result
    public float Exp; // exp for level
    public int rewardCoins;
    
    // bonus game levels 
    public int leftMoves;

    public PostManager(Board board)
    {
        _board = board;
        _board.eventDispatcher.addEventListener(BoardEvent.MATCH, onMatch);
        _board.eventDispatcher.addEventListener(BoardEvent.MOVE_COMPLETE, onMovePostComplete);
        _board.eventDispatcher.addEventListener(BoardEvent.DESTRUCTION, onDestruction);
        _board.eventDispatcher.addEventListener(GameEvents.SHUFFLE_FAIL, onShuffleFail);
        countOutOfMoves = 0;
        levelState = BoardState.LEVEL_PLAY;
    }


    public void reset()
    {
        score = 0;
    }

    public void checkShowWinlevel()
    {
        if (animateWinLevel && boardWinLevel)
        {
            _board.eventDispatcher.dispatchEventWith(GameEvents.WIN_LEVEL);
        }
    }

    /// <summary>
    /// Reopens a failed level: it lowers the limit manager's Step by 5, returns to play, clears the
    /// latch and Swap, counts the use in countOutOfMoves and runs checkResult again.
    /// </summary>
    public void addStepOutOfMoves()
    {
        _board._limitManager.Step -= 5;
        levelState = BoardState.LEVEL_PLAY;
        _checkResult = false;
        Swap = false;
        countOutOfMoves++;
        checkResult();
    }

    /// <summary>
    /// Adds 5 to every AlarmClock timer so CheckAlarm no longer sees a zero, then reopens play the
    /// same way as addStepOutOfMoves.
    /// </summary>
    public void addStepAlarmClock()
    {
        // find all Alarm and add steps
        GridElement obj;
        GridElement[,] gemArray = _board.gemArray;
        int numRows = gemArray.GetLength(0);
        int numCols = gemArray.GetLength(1);
        for (int _row = 0; _row < numRows; _row++)
        {
            for (int _col = 0; _col < numCols; _col++)
            {
                
                obj = gemArray[_row, _col];
                if (obj && obj.baseObject && obj.baseObject.Type == "AlarmClock")
                {
                    (obj.baseObject as AlarmClock).AlarmTimer += 5;
                }

            }
        }

        levelState = BoardState.LEVEL_PLAY;
        Swap = false;
        _checkResult = false;

        checkResult();
    }

    /// <summary>
    /// A failed shuffle ends the level at once, and the latch makes later move checks do nothing.
    /// </summary>
    private void onShuffleFail(GameEvent Event)
    {
        levelState = BoardState.LEVEL_FAILED;
        _checkResult = true;
        Singleton<GameManager>.Instance._GlobalEventDispatcher.dispatchEventWith(GameEvents.FAIL_GAME);
        Singleton<GameManager>.Instance.profileManager.saveCurrentProfile();
        _board.popUpManager.show("LevelFailed");
    }

    public void removeListener()
    {
        _board.eventDispatcher.removeEventListener(BoardEvent.MATCH, this.onMatch);
        _board.eventDispatcher.removeEventListener(BoardEvent.MOVE_COMPLETE, this.onMovePostComplete);
        _board.eventDispatcher.removeEventListener(BoardEvent.DESTRUCTION, this.onDestruction);
        _board.eventDispatcher.removeEventListener(GameEvents.SHUFFLE_FAIL, onShuffleFail);
    }

    /// <summary>
    /// A gem counts toward goals only once MatchToDestroy has reached countMatch. Its score is
    /// added at most once, guarded by alreadyScored, which onMatch also sets, and the multiplier is
    /// not applied here.
    /// </summary>
    private void onDestruction(GameEvent ev)
    {
        BaseGemObject gem = ev.data() as BaseGemObject;
        if (gem.MatchToDestroy >= gem.countMatch)
        {
            UpdateGoal(gem);
        }
        if(_board.PanelBoosters!=null)
        _board.PanelBoosters.collectionGem(gem);
        _board.statisticsLevel.gem();
        if (!gem.alreadyScored)
        {
            score += gem.ObjectScore;
            gem.alreadyScored = true;
            UpdateScore();
        }
    }

    /// <summary>
    /// Boss levels deal damage and send UPDATE_GOALS for every goal the gem satisfies, with no
    /// count cap. Other levels raise CurrentCount only up to goal.Count, and DropElement goals fire
    /// DROP_OBJECT_COLLECT even when the goal is already full.
    /// </summary>
    private void UpdateGoal(BaseGemObject gameObject)
    {
        var goals = _board.CurrentLevel._Mission;
        foreach (MissionLevel goal in goals)
        {
            if (goal.availableGoals(gameObject))
            {
                if (_board.CurrentLevel.type == BaseLevel.TYPE_BOSS)
                {
                    _board.PanelBoss.makeDamage();
                    _board.eventDispatcher.dispatchEventWith(BoardEvent.UPDATE_GOALS, false, new Dictionary<string, object>
                    {
                        { "gameObject", gameObject },
                        { "goal", goal }
                    });

                }
                else
                {
                    if (goal.Type == "DropElement")
                    {
                        _board.eventDispatcher.dispatchEventWith(BoardEvent.DROP_OBJECT_COLLECT);
                    }
                    if (goal.CurrentCount < goal.Count)
                    {
                        goal.CurrentCount++;
                        _board.eventDispatcher.dispatchEventWith(BoardEvent.UPDATE_GOALS, false, new Dictionary<string, object>
                        {
                            { "gameObject", gameObject },
                            { "goal", goal }
                        });
                    }
                }
            }
        }
    }

    private void onMovePostComplete(GameEvent Event)
    {
        // Resets the cascade multiplier before any check; a level that is already complete skips
        // the result checks.
        _multiplier = 1;
        if (levelState == BoardState.LEVEL_COMPLETE)
        {
            return;
        }
        checkResult();
    }

    protected virtual void checkResult()
    {
        if (_checkResult)
        {
            return;
        }

        // A win found here ends the method, because checkLevelComplete has already dispatched
        // LEVEL_WIN and saved progress.
        if (!checkLevelComplete())
        {
            if (Swap)
            {
                Swap = false;
                if (this.levelState == BoardState.LEVEL_PLAY)
                {
                    ValidMoveComplete = false;
                    // Listeners may set ValidMoveComplete during this dispatch. If none does,
                    // VALID_MOVE_COMPLETE_FIRST follows immediately; otherwise it waits for the
                    // else-if branch on a later checkResult with no pending swap.
                    _board.eventDispatcher.dispatchEventWith(BoardEvent.VALID_MOVE_COMPLETE);
                    // Dispatch Event for One swap
                    if (!ValidMoveComplete)
                    {
                        _board.eventDispatcher.dispatchEventWith(BoardEvent.VALID_MOVE_COMPLETE_FIRST);
                    }
                }
            }
            else if (ValidMoveComplete)
            {
                ValidMoveComplete = false;
                // Dispatch Event for One swap
                if (levelState == BoardState.LEVEL_PLAY)
                {
                    _board.eventDispatcher.dispatchEventWith(BoardEvent.VALID_MOVE_COMPLETE_FIRST);
                }
            }

            // Win is tested a second time, after the handlers of the events dispatched above have
            // run. Failure is tested only if the level is still not won, and the search for moves
            // only if neither holds.
            if (!checkLevelComplete() && !checkLevelFailed())
            {
                CheckLookForPossible();
            }
        }
    }
    public bool isGameComplete()
    {
        return this.levelState == BoardState.LEVEL_COMPLETE || this.levelState == BoardState.LEVEL_FAILED;
    }

    /// <summary>
    /// Reports no moves only when the level is not complete, animations have finished and the
    /// shuffle manager finds no possible move; then NO_MORE_MOVES is dispatched and false is
    /// returned.
    /// </summary>
    protected bool CheckLookForPossible()
    {
        if (levelState != BoardState.LEVEL_COMPLETE && _board._animationManager.isComplete() &&
            !_board._shuffleManager.lookForPossibles())
        {
            _board.eventDispatcher.dispatchEventWith(BoardEvent.NO_MORE_MOVES);
            return false;
        }

        return true;
    }

    /// <summary>
    /// win starts true and each level type can only clear it. Boss levels need BossLife at or below
    /// zero, standard levels need every goal complete (no goals counts as won), bonus levels need
    /// every non-null grid cell clear, and any other type counts as won. A win sets the latch and
    /// state, dispatches LEVEL_WIN, saves the result and starts the board's win animation.
    /// </summary>
    private bool checkLevelComplete()
    {
        bool win = true;
        var goals = _board.CurrentLevel._Mission;
        if (_board.CurrentLevel.type == BaseLevel.TYPE_BOSS)
        {
            if (_board.PanelBoss.BossLife() > 0)
            {
                win = false;
            }
        }
        else if (_board.CurrentLevel.type == BaseLevel.TYPE_STANDART)
        {
            foreach (MissionLevel goal in goals)
            {
                if (!goal.isComplete())
                {
                    win = false;
                    break;
                }
            }
        }
        else if (_board.CurrentLevel.type == BaseLevel.TYPE_BONUS)
        {
            GridElement obj;
            GridElement[,] gemArray = _board.gemArray;
            int numRows = gemArray.GetLength(0);
            int numCols = gemArray.GetLength(1);

            // The && win test ends the row loop once the inner break has found an uncleared cell.
            for (int _row = 0; _row < numRows && win; _row++)
            {
                for (int _col = 0; _col < numCols; _col++)
                {
                    obj = gemArray[_row, _col];
                    if (obj && !obj.isClear())
                    {
                        win = false;
                        break;
                    }
                }
            }
        }
        
        if (win)
        {
            _checkResult = true;
            levelState = BoardState.LEVEL_COMPLETE;
            _board.eventDispatcher.dispatchEventWith(BoardEvent.LEVEL_WIN);
            WinLevelSaveResult();
            _board.WinAnim();
        }

        return win;
    }

    /// <summary>
    /// Skips saving while a bonus level still has queued bonus levels. winCount is read before
    /// setWinLevel records this win, so the reward goes only to a first win; the level is then
    /// advanced and the profile saved last.
    /// </summary>
    private void WinLevelSaveResult()
    {
        GameManager gameManager = _board.gameManager;

        if (gameManager.gameCache.type == BaseLevel.TYPE_BONUS && _board.NotEmptyQueueBonusLevel())
        {
            return;
        }

        _board.statisticsLevel.setStatistics();

        int winCount = gameManager.User.levelProgress.getCountWinLevel(gameManager.gameCache);

        if (winCount == 0) // first time change Level
        {
            LevelReward levelReward = gameManager.levelManager.levelsReward.GetExperience(gameManager.gameCache);
            if (levelReward != null)
            {
                gameManager.gameCache.reward = levelReward.reward;
                gameManager.User.UserBalance += levelReward.reward;
            }
        }
        
        if (_board.gameMode == GameMode.Expert)
        {
            gameManager.gameCache.stars = _board.PanelTimer.stars;
        }

        gameManager.User.levelProgress.setWinLevel(gameManager.gameCache);

        gameManager.NextLevel();

        gameManager.profileManager.saveCurrentProfile();
    }

    /// <summary>
    /// All three causes are checked without short-circuiting, and the LEVEL_FAILED event and popup
    /// are issued once at the end if any of them hit. The out-of-moves case relies on that final
    /// block to set the latch.
    /// </summary>
    private bool checkLevelFailed()
    {
        bool failed = false;
        //Failed because bonus window have not more matches
        if (_board.LevelType == BaseLevel.TYPE_BONUS && !_board._shuffleManager.lookForPossibles())
        {
            levelState = BoardState.LEVEL_FAILED;
            _checkResult = true;
            failed = true;
        }

        if (CheckAlarm())
        {
            levelState = BoardState.LEVEL_FAILED;
            _checkResult = true;
            failed = true;
        }

        // if limit of moves is out 
        if (_board._limitManager.isLevelFail())
        {
            UnityEngine.Debug.Log("ChecklevelFaild");
            failed = true;
            levelState = BoardState.LEVEL_FAILED;
        }

        if (failed)
        {
            _checkResult = true;
            _board.eventDispatcher.dispatchEventWith(BoardEvent.LEVEL_FAILED);
            _board.popUpManager.show("LevelFailed", false, UnityEngine.GameObject.Find("CanvasWindow").transform);
        }

        return failed;
    }

    /// <summary>
    /// True only when some AlarmClock's timer is exactly zero.
    /// </summary>
    private bool CheckAlarm()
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
                if (obj && obj.baseObject && obj.baseObject.Type == "AlarmClock" &&
                    (obj.baseObject as AlarmClock).AlarmTimer == 0)
                {
                    return true;
                }

            }
        }

        return false;
    }

    /// <summary>
    /// Scores each not-yet-scored gem of the combo at the current multiplier and marks it, and
    /// counts any shape other than MATCH3 as a combo in the statistics. It then advances combo
    /// goals and raises the multiplier for the next match of this move.
    /// </summary>
    private void onMatch(GameEvent ev)
    {
        ComboMatches matches = ev.data() as ComboMatches;
        int matchScore = 0;
        foreach (BaseGemObject gem in matches.matches)
        {
            if (gem && !gem.alreadyScored)
            {
                matchScore += gem.ObjectScore * _multiplier;
                gem.alreadyScored = true;
            }
        }

        if (matches.MatchType != ComboMatches.MATCH3)
        {
            _board.statisticsLevel.combo();
        }

        checkGoalCombo(matches);

        score += matchScore;
        UpdateScore();

        _multiplier++;
    }

    /// <summary>
    /// Combo goals grow by one per qualifying combo, capped at goal.Count; the event carries the
    /// combo and its MainGem.
    /// </summary>
    private void checkGoalCombo(ComboMatches matches)
    {
        var goals = _board.CurrentLevel._Mission;
        foreach (MissionLevel goal in goals)
        {
            if (goal.availableGoalsCombo(matches))
            {
                if (goal.CurrentCount < goal.Count)
                {
                    goal.CurrentCount++;
                    _board.eventDispatcher.dispatchEventWith(BoardEvent.UPDATE_GOALS, false, new Dictionary<string, object>
                    {
                        { "gameObject", matches.MainGem },
                        { "goal", goal },
                        { "combo", matches }
                    });
                }
            }
        }
    }

    private void UpdateScore()
    {
    }
}
