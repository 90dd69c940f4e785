/*
 * Tracks in-level progress toward the achievements the profile does not yet hold, subscribing in
 * init only for those still missing. Each handler updates a counter and, once its threshold is
 * met, unsubscribes itself. It then adds the achievement to profile.achievements, saves the
 * profile and shows the "AchievmentsSmall" popup. Counters live either in fields for the current
 * level or in profile.achievementsCount, which persists across levels. Two timers drive the
 * time-based achievements, and a level win or failure stops them through disposeTimer. dispose
 * detaches every handler, including any that init never attached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BoardAchievementsManager
{
	/// <summary>
	/// Board whose dispatcher, popup manager, game mode and level type init reads.
	/// </summary>
	private Board board;

	private ProfileManager profileManager;

	private Profile profile;

	/// <summary>
	/// onDestruction resets and restarts this timer on every destruction, so it reaches
	/// TIMER_COMPLETE only when no destruction interrupts it. It is null once stopped or when
	/// DontDestroyTime is already held.
	/// </summary>
	private Timer timerDontDestroy;

	/// <summary>
	/// Window for DestoryTokenTime: each TIMER tick checks the destruction count, and
	/// TIMER_COMPLETE ends the window without a grant.
	/// </summary>
	private Timer timerDestroyToken;

	/// <summary>
	/// Destructions since the last VALID_MOVE_COMPLETE, so it measures a single move.
	/// </summary>
	private int countDestructionCombo;

	/// <summary>
	/// Destructions counted since init while the timed window is open; it is never reset within a
	/// level.
	/// </summary>
	private int countDestructionTimeGem;

	public BoardAchievementsManager()
	{
	}

	public void init(Board _board)
	{
		this.board = _board;
		// Handlers use the cached profile reference taken here for the rest of the level.
		this.profileManager = Singleton<GameManager>.Instance.profileManager;
		this.profile = this.profileManager.profile;
		List<Achievements> achievements = this.profileManager.profile.achievements;
		// Only the first achievement queued as complete gets a popup. The queue is then emptied,
		// so any others in it are not shown here.
		if (Singleton<GameManager>.Instance.achievementsManager.achievementsComplete.Count > 0)
		{
			this.board.popUpManager.ShowOnly("AchievmentsSmall", false, null, Singleton<GameManager>.Instance.achievementsManager.achievementsComplete[0].ToString());
			Singleton<GameManager>.Instance.achievementsManager.achievementsComplete.Clear();
		}
		// An IndexOf below zero means the achievement is not yet held; held achievements get no
		// listeners or timers at all.
		if (achievements.IndexOf(Achievements.DontDestroyTime) < 0)
		{
			this.timerDontDestroy = new Timer(AchievementsManager.TIME_DONT_DESTROY_TOKEN, 1);
			this.timerDontDestroy.addEventListener(Timer.TIMER_COMPLETE, this.onTimerDontDestroyComplete);
			this.timerDontDestroy.start();
			this.board.eventDispatcher.addEventListener(BoardEvent.DESTRUCTION, this.onDestruction);
		}
		if (achievements.IndexOf(Achievements.DontGet7Freska) < 0)
		{
			this.board.eventDispatcher.addEventListener(BoardEvent.LEVEL_FAILED, this.onLevelFailedFreska);
			this.board.eventDispatcher.addEventListener(BoardEvent.LEVEL_WIN, this.onLevelWinFreska);
		}
		if (achievements.IndexOf(Achievements.DestroyTokenAllGame) < 0)
		{
			this.board.eventDispatcher.addEventListener(BoardEvent.DESTRUCTION, this.onDestructionDestroyToken);
		}
		// The combo counter starts at zero, and onValidMoveComplete zeroes it again after each
		// move.
		if (achievements.IndexOf(Achievements.DestoryTokenCombo) < 0)
		{
			this.countDestructionCombo = 0;
			this.board.eventDispatcher.addEventListener(BoardEvent.DESTRUCTION, this.onDestructionCombo);
			this.board.eventDispatcher.addEventListener(BoardEvent.VALID_MOVE_COMPLETE, this.onValidMoveComplete);
		}
		if (achievements.IndexOf(Achievements.DestoryTokenTime) < 0)
		{
			this.countDestructionTimeGem = 0;
			this.board.eventDispatcher.addEventListener(BoardEvent.DESTRUCTION, this.onDestructionTimeCombo);
			// TIMER events call onTimerDestroyChange to test the count, and TIMER_COMPLETE calls
			// onTimerDestroyComplete, which closes the window.
			this.timerDestroyToken = new Timer(1000, AchievementsManager.TIME_DESTROY_TOKEN);
			this.timerDestroyToken.addEventListener(Timer.TIMER_COMPLETE, this.onTimerDestroyComplete);
			this.timerDestroyToken.addEventListener(Timer.TIMER, this.onTimerDestroyChange);
			this.timerDestroyToken.start();
		}
		// Game-wide achievements listen on the global dispatcher, and only in the matching game
		// mode or level type.
		if (this.board.gameMode == GameMode.Expert && achievements.IndexOf(Achievements.CompleteGameExpert) < 0)
		{
			Singleton<GameManager>.Instance._GlobalEventDispatcher.addEventListener(GameEvents.WIN_LEVEL_3STAR, this.onWinLevel3Star);
		}
		if (this.board.gameMode == GameMode.Casual && achievements.IndexOf(Achievements.CompleteGameCasual) < 0)
		{
			Singleton<GameManager>.Instance._GlobalEventDispatcher.addEventListener(GameEvents.WIN_LEVEL_NEW_LEVEL, this.onWinLevelCasual);
		}
		if (this.board.LevelType == BaseLevel.TYPE_BONUS && achievements.IndexOf(Achievements.CompleteAllLevels) < 0)
		{
			Singleton<GameManager>.Instance._GlobalEventDispatcher.addEventListener(GameEvents.WIN_ALL_BONUS_LEVEL, this.onWinAllBonusLevel);
		}
		// Registered for every level so the timers stop when the level ends, whichever
		// achievements are pending.
		this.board.eventDispatcher.addEventListener(BoardEvent.LEVEL_FAILED, this.onLevelFailed);
		this.board.eventDispatcher.addEventListener(BoardEvent.LEVEL_WIN, this.onLevelWin);
	}

	/// <summary>
	/// The ownership check keeps a repeated event from adding CompleteAllLevels twice; a single
	/// event is enough to grant it.
	/// </summary>
	private void onWinAllBonusLevel(GameEvent e)
	{
		if (this.profile.achievements.IndexOf(Achievements.CompleteAllLevels) < 0)
		{
			Singleton<GameManager>.Instance._GlobalEventDispatcher.removeEventListener(GameEvents.WIN_ALL_BONUS_LEVEL, this.onWinAllBonusLevel);
			this.profile.achievements.Add(Achievements.CompleteAllLevels);
			this.profileManager.saveCurrentProfile();
			this.board.popUpManager.ShowOnly("AchievmentsSmall", false, null, Achievements.CompleteAllLevels.ToString());
		}
	}

	/// <summary>
	/// Counts casual wins in the persistent achievementsCount, so progress carries across levels.
	/// When the key is missing, the first win stores 1. The grant fires only when the count equals
	/// COUNT_WIN_LEVEL_CASUAL exactly.
	/// </summary>
	private void onWinLevelCasual(GameEvent e)
	{
		if (this.profile.achievementsCount.ContainsKey(Achievements.CompleteGameCasual))
		{
			this.profile.achievementsCount[Achievements.CompleteGameCasual]++;
		}
		else
		{
			this.profile.achievementsCount.Add(Achievements.CompleteGameCasual, 1);
		}
		if (this.profile.achievementsCount[Achievements.CompleteGameCasual] == AchievementsManager.COUNT_WIN_LEVEL_CASUAL)
		{
			Singleton<GameManager>.Instance._GlobalEventDispatcher.removeEventListener(GameEvents.WIN_LEVEL_NEW_LEVEL, this.onWinLevelCasual);
			this.profile.achievements.Add(Achievements.CompleteGameCasual);
			this.profileManager.saveCurrentProfile();
			this.board.popUpManager.ShowOnly("AchievmentsSmall", false, null, Achievements.CompleteGameCasual.ToString());
		}
	}

	/// <summary>
	/// Same scheme as onWinLevelCasual, counting three-star wins in Expert mode against
	/// COUNT_WIN_LEVEL_EXPERT.
	/// </summary>
	private void onWinLevel3Star(GameEvent e)
	{
		if (this.profile.achievementsCount.ContainsKey(Achievements.CompleteGameExpert))
		{
			this.profile.achievementsCount[Achievements.CompleteGameExpert]++;
		}
		else
		{
			this.profile.achievementsCount.Add(Achievements.CompleteGameExpert, 1);
		}
		if (this.profile.achievementsCount[Achievements.CompleteGameExpert] == AchievementsManager.COUNT_WIN_LEVEL_EXPERT)
		{
			Singleton<GameManager>.Instance._GlobalEventDispatcher.removeEventListener(GameEvents.WIN_LEVEL_3STAR, this.onWinLevel3Star);
			this.profile.achievements.Add(Achievements.CompleteGameExpert);
			this.profileManager.saveCurrentProfile();
			this.board.popUpManager.ShowOnly("AchievmentsSmall", false, null, Achievements.CompleteGameExpert.ToString());
		}
	}

	private void onLevelWin(GameEvent e)
	{
		this.disposeTimer();
	}

	private void onLevelFailed(GameEvent e)
	{
		this.disposeTimer();
	}

	/// <summary>
	/// Closes the timed window: stops counting destructions and drops the timer without granting
	/// DestoryTokenTime.
	/// </summary>
	private void onTimerDestroyComplete(GameEvent e)
	{
		this.board.eventDispatcher.removeEventListener(BoardEvent.DESTRUCTION, this.onDestructionTimeCombo);
		this.timerDestroyToken.stop();
		this.timerDestroyToken = null;
	}

	/// <summary>
	/// The threshold is tested only on ticks, not on each destruction. A grant therefore appears at
	/// the first tick after the count reaches COUNT_DESTROY_TOKEN_TIME.
	/// </summary>
	private void onTimerDestroyChange(GameEvent e)
	{
		if (this.countDestructionTimeGem >= AchievementsManager.COUNT_DESTROY_TOKEN_TIME)
		{
			this.board.eventDispatcher.removeEventListener(BoardEvent.DESTRUCTION, this.onDestructionTimeCombo);
			this.timerDestroyToken.stop();
			this.timerDestroyToken = null;
			this.profile.achievements.Add(Achievements.DestoryTokenTime);
			this.profileManager.saveCurrentProfile();
			this.board.popUpManager.ShowOnly("AchievmentsSmall", false, null, Achievements.DestoryTokenTime.ToString());
		}
	}

	private void onDestructionTimeCombo(GameEvent e)
	{
		this.countDestructionTimeGem++;
	}

	private void onValidMoveComplete(GameEvent e)
	{
		this.countDestructionCombo = 0;
	}

	/// <summary>
	/// Grants once one move's destructions reach COUNT_DESTRUCTION_ONE_COMBO. For example, if the
	/// threshold were 5, five DESTRUCTION events before the next VALID_MOVE_COMPLETE would grant
	/// it.
	/// </summary>
	private void onDestructionCombo(GameEvent e)
	{
		this.countDestructionCombo++;
		if (this.countDestructionCombo >= AchievementsManager.COUNT_DESTRUCTION_ONE_COMBO)
		{
			this.board.eventDispatcher.removeEventListener(BoardEvent.DESTRUCTION, this.onDestructionCombo);
			this.board.eventDispatcher.removeEventListener(BoardEvent.VALID_MOVE_COMPLETE, this.onValidMoveComplete);
			this.profile.achievements.Add(Achievements.DestoryTokenCombo);
			this.profileManager.saveCurrentProfile();
			this.board.popUpManager.ShowOnly("AchievmentsSmall", false, null, Achievements.DestoryTokenCombo.ToString());
		}
	}

	/// <summary>
	/// Lifetime destruction count kept in achievementsCount across levels. The equality test grants
	/// it once, when the count hits COUNT_DESTRUCTION_TOKEN_ALL_GAME.
	/// </summary>
	private void onDestructionDestroyToken(GameEvent e)
	{
		if (this.profile.achievementsCount.ContainsKey(Achievements.DestroyTokenAllGame))
		{
			this.profile.achievementsCount[Achievements.DestroyTokenAllGame]++;
		}
		else
		{
			this.profile.achievementsCount.Add(Achievements.DestroyTokenAllGame, 1);
		}
		if (this.profile.achievementsCount[Achievements.DestroyTokenAllGame] == AchievementsManager.COUNT_DESTRUCTION_TOKEN_ALL_GAME)
		{
			this.board.eventDispatcher.removeEventListener(BoardEvent.DESTRUCTION, this.onDestructionDestroyToken);
			this.profile.achievements.Add(Achievements.DestroyTokenAllGame);
			this.profileManager.saveCurrentProfile();
			this.board.popUpManager.ShowOnly("AchievmentsSmall", false, null, Achievements.DestroyTokenAllGame.ToString());
		}
	}

	/// <summary>
	/// Counts consecutive failed levels, which onLevelWinFreska resets to 0. A failure with no
	/// stored key stores 1 without testing the threshold. For example, three failures give 1, 2, 3,
	/// with the test run only on the second and third.
	/// </summary>
	private void onLevelFailedFreska(GameEvent e)
	{
		if (this.profile.achievementsCount.ContainsKey(Achievements.DontGet7Freska))
		{
			this.profile.achievementsCount[Achievements.DontGet7Freska]++;
			if (this.profile.achievementsCount[Achievements.DontGet7Freska] == AchievementsManager.DONT_GET_FRESKA)
			{
				this.board.eventDispatcher.removeEventListener(BoardEvent.LEVEL_FAILED, this.onLevelFailedFreska);
				this.profile.achievements.Add(Achievements.DontGet7Freska);
				this.profileManager.saveCurrentProfile();
				this.board.popUpManager.ShowOnly("AchievmentsSmall", false, null, Achievements.DontGet7Freska.ToString());
			}
		}
		else
		{
			this.profile.achievementsCount.Add(Achievements.DontGet7Freska, 1);
		}
	}

	/// <summary>
	/// Any win resets the consecutive-failure count to 0, creating the key if needed.
	/// </summary>
	private void onLevelWinFreska(GameEvent e)
	{
		if (this.profile.achievementsCount.ContainsKey(Achievements.DontGet7Freska))
		{
			this.profile.achievementsCount[Achievements.DontGet7Freska] = 0;
		}
		else
		{
			this.profile.achievementsCount.Add(Achievements.DontGet7Freska, 0);
		}
	}

	/// <summary>
	/// disposeTimer nulls the timer but leaves this listener attached, so the guard is needed.
	/// </summary>
	private void onDestruction(GameEvent e)
	{
		if (this.timerDontDestroy != null)
		{
			this.timerDontDestroy.reset();
			this.timerDontDestroy.start();
		}
	}

	/// <summary>
	/// Reached only if no destruction restarted the timer before it completed.
	/// </summary>
	private void onTimerDontDestroyComplete(GameEvent e)
	{
		this.board.eventDispatcher.removeEventListener(BoardEvent.DESTRUCTION, this.onDestruction);
		this.timerDontDestroy.stop();
		this.timerDontDestroy = null;
		this.profile.achievements.Add(Achievements.DontDestroyTime);
		this.profileManager.saveCurrentProfile();
		this.board.popUpManager.ShowOnly("AchievmentsSmall", false, null, Achievements.DontDestroyTime.ToString());
	}

	/// <summary>
	/// Stops and releases both timers but leaves listeners attached. Each step is guarded by a null
	/// check, so repeated calls do nothing further.
	/// </summary>
	public void disposeTimer()
	{
		if (this.timerDontDestroy != null)
		{
			this.timerDontDestroy.stop();
			this.timerDontDestroy = null;
		}
		if (this.timerDestroyToken != null)
		{
			this.timerDestroyToken.stop();
			this.timerDestroyToken = null;
		}
	}

	/// <summary>
	/// Stops the timers and detaches every handler init could have registered, whether or not it
	/// was registered.
	/// </summary>
	public void dispose()
	{
		this.disposeTimer();
		Singleton<GameManager>.Instance._GlobalEventDispatcher.removeEventListener(GameEvents.WIN_ALL_BONUS_LEVEL, this.onWinAllBonusLevel);
		Singleton<GameManager>.Instance._GlobalEventDispatcher.removeEventListener(GameEvents.WIN_LEVEL_3STAR, this.onWinLevel3Star);
		Singleton<GameManager>.Instance._GlobalEventDispatcher.removeEventListener(GameEvents.WIN_LEVEL_NEW_LEVEL, this.onWinLevelCasual);
		this.board.eventDispatcher.removeEventListener(BoardEvent.DESTRUCTION, this.onDestructionTimeCombo);
		this.board.eventDispatcher.removeEventListener(BoardEvent.DESTRUCTION, this.onDestructionCombo);
		this.board.eventDispatcher.removeEventListener(BoardEvent.VALID_MOVE_COMPLETE, this.onValidMoveComplete);
		this.board.eventDispatcher.removeEventListener(BoardEvent.DESTRUCTION, this.onDestruction);
		this.board.eventDispatcher.removeEventListener(BoardEvent.DESTRUCTION, this.onDestructionDestroyToken);
		this.board.eventDispatcher.removeEventListener(BoardEvent.LEVEL_FAILED, this.onLevelFailedFreska);
		this.board.eventDispatcher.removeEventListener(BoardEvent.LEVEL_WIN, this.onLevelWinFreska);
		this.board.eventDispatcher.removeEventListener(BoardEvent.LEVEL_FAILED, this.onLevelFailed);
		this.board.eventDispatcher.removeEventListener(BoardEvent.LEVEL_WIN, this.onLevelWin);
	}
}
