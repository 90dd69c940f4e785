/*
 * After each valid move, spreads clone blockers across the board. If any CloneBlocker is present,
 * one random CloneBlocker or CloneBlockerGenerate queues a clone animation onto a random matchable
 * neighbour. With no CloneBlocker present, every second such move lets a random
 * CloneBlockerGenerate do the same. A failed level, or a move flagged by isCloneDestroyed, skips
 * the step.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CloneBlockerManager
{
	/// <summary>
	/// Set from outside; it cancels the next move's spread once and is cleared there.
	/// </summary>
	public bool isCloneDestroyed;

	public Board _board;

	/// <summary>
	/// Counts blocker-free moves; moves that do have a CloneBlocker do not reset it.
	/// </summary>
	public int countMoveNoBlocker;

	public CloneBlockerManager(Board board)
	{
		this._board = board;
		this._board.eventDispatcher.addEventListener(BoardEvent.VALID_MOVE_COMPLETE, this.onValidMoveComplete);
		this.countMoveNoBlocker = 0;
	}

	private void onValidMoveComplete(GameEvent Event)
	{
		if (this._board._postManager.levelState == BoardState.LEVEL_FAILED)
		{
			return;
		}
		if (this.isCloneDestroyed)
		{
			this.isCloneDestroyed = false;
			return;
		}
		if (this.hasCloneBlocker())
		{
			this.clone();
		}
		else
		{
			this.countMoveNoBlocker++;
			// Example: two blocker-free moves give 1, then 2, which triggers generation and a
			// reset to 0.
			if (this.countMoveNoBlocker == 2)
			{
				this.generateCloneBlocker();
				this.countMoveNoBlocker = 0;
			}
		}
	}

	private bool clone()
	{
		List<BaseGemObject> list = new List<BaseGemObject>();
		GridElement[,] gridArray = this._board.gemArray;
		int rows = gridArray.GetLength(0);
		int cols = gridArray.GetLength(1);
		for (int i = 0; i < rows; i++)
		{
			for (int j = 0; j < cols; j++)
			{
				GridElement gridElement = gridArray[i, j];
				if (gridElement && gridElement.baseObject)
				{
					if (gridElement.baseObject.Type == "CloneBlocker" || gridElement.baseObject.Type == "CloneBlockerGenerate")
					{
						list.Add(gridElement.baseObject);
					}
				}
			}
		}
		// Shuffling and stopping at the first source with a free neighbour picks a random cloner
		// and limits the spread to one clone per move.
		list = ObjectUtil.Shuffle<BaseGemObject>(list, false);
		bool result = false;
		foreach (BaseGemObject cloneObject in list)
		{
			if (this.cloneObject(cloneObject))
			{
				result = true;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Returns false when no neighbour can match; otherwise the first entry of the shuffled list, a
	/// random neighbour, gets the animation.
	/// </summary>
	private bool cloneObject(BaseGemObject cloneObject)
	{
		List<BaseGemObject> list = new List<BaseGemObject>();
		BaseGemObject[] neighbors = this._board.getNeighbors(cloneObject);
		foreach (BaseGemObject baseGemObject in neighbors)
		{
			if (baseGemObject && baseGemObject.canMatch)
			{
				list.Add(baseGemObject);
			}
		}
		list = ObjectUtil.Shuffle<BaseGemObject>(list, false);
		foreach (BaseGemObject target in list)
		{
			GameAnimation gameAnimation = new GameAnimation();
			gameAnimation.CreateCloneAnimation(target);
			cloneObject.AddToQueueAnimation(gameAnimation);
			return true;
		}
		return false;
	}

	private bool generateCloneBlocker()
	{
		List<BaseGemObject> list = new List<BaseGemObject>();
		GridElement[,] gridArray = this._board.gemArray;
		int rows = gridArray.GetLength(0);
		int cols = gridArray.GetLength(1);
		for (int i = 0; i < rows; i++)
		{
			for (int j = 0; j < cols; j++)
			{
				GridElement gridElement = gridArray[i, j];
				if (gridElement && gridElement.baseObject && gridElement.baseObject.Type == "CloneBlockerGenerate")
				{
					list.Add(gridElement.baseObject);
				}
			}
		}
		list = ObjectUtil.Shuffle<BaseGemObject>(list, false);
		bool result = false;
		foreach (BaseGemObject cloneObject in list)
		{
			if (this.cloneObject(cloneObject))
			{
				result = true;
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Only the CloneBlocker type counts here, so a board holding only generators takes the
	/// generation path.
	/// </summary>
	private bool hasCloneBlocker()
	{
		GridElement[,] gridArray = this._board.gemArray;
		int rows = gridArray.GetLength(0);
		int cols = gridArray.GetLength(1);
		for (int i = 0; i < rows; i++)
		{
			for (int j = 0; j < cols; j++)
			{
				GridElement gridElement = gridArray[i, j];
				if (gridElement && gridElement.baseObject && gridElement.baseObject.Type == "CloneBlocker")
				{
					return true;
				}
			}
		}
		return false;
	}

	public void removeListener()
	{
		this._board.eventDispatcher.removeEventListener(BoardEvent.VALID_MOVE_COMPLETE, this.onValidMoveComplete);
	}
}
