/*
 * Debug shortcuts that force the current board to win, fail or restart. Each one sets board state
 * and then dispatches MOVE_COMPLETE, so the board's usual end-of-move handling decides the
 * outcome.
 */
using System.Collections.Generic;
using UnityEngine;

public class BoardTestPanel : MonoBehaviour
{
	public void win()
	{
		Board board = Singleton<GameManager>.Instance.board;
		// A win is faked per level type. Standard levels fill each mission counter to its target,
		// boss levels set damage to full life, and bonus levels destroy every non-null grid cell
		// with no delay.
		if (board.LevelType == BaseLevel.TYPE_STANDART)
		{
			List<MissionLevel> mission = board.CurrentLevel._Mission;
			foreach (MissionLevel item in mission)
			{
				item.CurrentCount = item.Count;
			}
		}
		else if (board.LevelType == BaseLevel.TYPE_BOSS)
		{
			PanelBoss panelBoss = board.PanelBoss;
			panelBoss.damage = panelBoss.life;
		}
		else if (board.LevelType == BaseLevel.TYPE_BONUS)
		{
			GridElement[,] gemArray = board.gemArray;
			int rows = gemArray.GetLength(0);
			int cols = gemArray.GetLength(1);
			for (int i = 0; i < rows; i++)
			{
				for (int j = 0; j < cols; j++)
				{
					GridElement gridElement = gemArray[i, j];
					if (gridElement != null)
					{
						gridElement.Destructor(0f);
					}
				}
			}
		}
		board.eventDispatcher.dispatchEventWith(BoardEvent.MOVE_COMPLETE);
	}

	public void fail()
	{
		Board board = Singleton<GameManager>.Instance.board;
		LimitManager limitManager = board._limitManager;
		// Uses up the whole move limit before the same MOVE_COMPLETE dispatch.
		limitManager._currentMoves = limitManager.limitMoves;
		board.eventDispatcher.dispatchEventWith(BoardEvent.MOVE_COMPLETE);
	}

	public void reset()
	{
		Board board = Singleton<GameManager>.Instance.board;
		board.resetBoard();
		board.onAddedToStage();
	}
}
