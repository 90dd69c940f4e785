/// <summary>
/// Enforces a level's move or time limit. reset, also reached through init, reads the level's
/// limit: a time limit starts a one-second Timer that counts _timeLeft down to zero and dispatches
/// TIME_CHANGE on each tick, while any other type zeroes the move count and loads the allowed
/// moves. Board pause events stop and restart the timer; after onExpertMode it also stops on win or
/// fail until the next reset.
/// </summary>
public class LimitManager
{
	public int _currentMoves;

	public int limitMoves;

	private int _timeLeft;

	private int _maxTime;

	public string type;
	
	private Timer _timer;

	public Board board;

	public LimitManager(Board _board)
	{
		this.board = _board;
		this.board.eventDispatcher.addEventListener(BoardEvent.BOARD_PAUSE, this.onTimerStop);
		this.board.eventDispatcher.addEventListener(BoardEvent.BOARD_REMOVE_PAUSE, this.onTimerStart);
	}

	/// <summary>
	/// Each write dispatches STEP; writing _currentMoves directly does not.
	/// </summary>
	public int Step
	{
		get
		{
			return this._currentMoves;
		}
		set
		{
			this._currentMoves = value;
			this.board.eventDispatcher.dispatchEventWith(BoardEvent.STEP);
		}
	}

	public void init()
	{
		this.reset();
	}

	public int TimePassed
	{
		get
		{
			return this._maxTime - this._timeLeft;
		}
	}
	public int TimeLeft
	{
		get
		{
			return this._timeLeft;
		}
	}

	public int MaxTime
	{
		get
		{
			return this._maxTime;
		}
	}
	
	public float TimeAmountFill()
	{
		// Fraction of time left, so 45 of 60 gives 0.75; with _maxTime zero the float division
		// yields NaN or infinity instead of throwing.
		return _timeLeft * 1f/_maxTime;
	}

	private void startIfTimeLimit()
	{
		var limit = this.getLevelLimit();
		this.type = limit.type;
		if (this.type == LimitLevel.LIMIT_TIME)
		{
			this.initTimeLimit();
		}
		else
		{
			this._currentMoves = 0;
			this.limitMoves = this.board.CurrentLevel.limit.value;
		}
	}

	/// <summary>
	/// Expert mode ignores the level's time value and uses 1.2 times the first score entry,
	/// truncated (150 gives 180), or 300 when that entry is zero. The Timer is built once and
	/// reused by later calls.
	/// </summary>
	public void initTimeLimit()
	{
		var limit = this.getLevelLimit();
		if (this.board.gameMode == GameMode.Expert)
		{
			var expertLimit = this.getLevelLimitExpert();
			if (expertLimit == 0)
			{
				this._timeLeft = 300;
			}
			else
			{
				this._timeLeft = (int)(expertLimit * 1.2);
			}
		}
		else
		{
			this._timeLeft = limit.value;
		}

		this._maxTime = this._timeLeft;
		this.board.eventDispatcher.dispatchEventWith(BoardEvent.TIME_CHANGE);
		if (this._timer == null)
		{
			this._timer = new Timer(1000, 0);
			this._timer.stop();
			this._timer.addEventListener(Timer.TIMER, this.onTimerUpdate);
		}

		this._timer.start();
	}

	private void onTimerUpdate(GameEvent e)
	{
		this._timeLeft--;
		this.board.eventDispatcher.dispatchEventWith(BoardEvent.TIME_CHANGE);
		// Time is clamped at zero and ticking stops.
		if (this._timeLeft <= 0)
		{
			this._timeLeft = 0;
			this._timer.stop();
		}
	}

	private void onTimerStop(GameEvent e)
	{
		if (this._timer != null)
		{
			this._timer.stop();
		}
	}

	private void onTimerStart(GameEvent e)
	{
		if (this._timer != null)
		{
			this._timer.start();
		}
	}

	public bool hasTimeLimit()
	{
		return this.type == LimitLevel.LIMIT_TIME;
	}

	private LimitLevel getLevelLimit()
	{
		return this.board.CurrentLevel.limit;
	}


	public int getLevelLimitExpert()
	{
		return this.board.CurrentLevel.scores[0];
	}

	public int LeftMoves()
	{
		// Returns -1 for any limit other than moves.
		if (this.type == LimitLevel.LIMIT_MOVES)
		{
			return this.limitMoves - this._currentMoves;
		}

		return -1;
	}

	public bool isLevelFail()
	{
		if (this.board.gameMode == GameMode.Relax)
		{
			return false;
		}

		// Outside Relax mode the move count is compared with limitMoves whatever the limit type.
		return this._currentMoves >= this.limitMoves;
	}

	public void onRelaxMode()
	{
		this.limitMoves = 100000;
	}

	public void onExpertMode()
	{
		this.initTimeLimit();
		this.board.eventDispatcher.addEventListener(BoardEvent.LEVEL_FAILED, this.onTimerStop);
		this.board.eventDispatcher.addEventListener(BoardEvent.LEVEL_WIN, this.onTimerStop);
	}

	public void reset()
	{
		// The win and fail listeners are added only by onExpertMode, so a reset drops them until
		// it is called again.
		this.board.eventDispatcher.removeEventListener(BoardEvent.LEVEL_FAILED, this.onTimerStop);
		this.board.eventDispatcher.removeEventListener(BoardEvent.LEVEL_WIN, this.onTimerStop);
		this.startIfTimeLimit();
	}

	public void dispose()
	{
		this.board.eventDispatcher.removeEventListener(BoardEvent.BOARD_PAUSE, this.onTimerStop);
		this.board.eventDispatcher.removeEventListener(BoardEvent.BOARD_REMOVE_PAUSE, this.onTimerStart);
		this.board.eventDispatcher.removeEventListener(BoardEvent.LEVEL_FAILED, this.onTimerStop);
		this.board.eventDispatcher.removeEventListener(BoardEvent.LEVEL_WIN, this.onTimerStop);
		if (this._timer != null)
		{
			// The timer is released, so a later initTimeLimit builds a new one.
			this._timer.stop();
			this._timer = null;
		}
	}
}
