/*
 * Decides when a drop element should spawn on a level whose settings contain a DropElement entry.
 * Spawning is tied either to step multiples of the configured interval or to steps elapsed since
 * each collection. It also needs an unfinished DropElement mission and a DropElement cell. FindId
 * picks which mission id to spawn and sets _hasSpawn, so further checks fail until
 * VALID_MOVE_COMPLETE clears it.
 */
using System;
using System.Collections.Generic;

public class DropDownManager
{
	public bool isDropDownLevel;

	public Board _board;

	/// <summary>
	/// Taken from the setting's maxCount: 0 selects interval-based spawning, 1 selects spawning
	/// after collections, and other values disable both.
	/// </summary>
	public int afterCollect;

	public int RespawnInterval;

	public bool _hasSpawn;

	/// <summary>
	/// One counter per collected drop object, counting STEP events since its collection.
	/// </summary>
	public List<int> collectDropObject;

	public DropDownManager(Board board)
	{
		this.collectDropObject = new List<int>();
		this._board = board;
		this._board.eventDispatcher.addEventListener(BoardEvent.VALID_MOVE_COMPLETE, this.onValidMoveComplete);
		this._board.eventDispatcher.addEventListener(BoardEvent.DROP_OBJECT_COLLECT, this.onDropObjectCollect);
		this._board.eventDispatcher.addEventListener(BoardEvent.STEP, this.onStepIncrement);
		if (this._board.CurrentLevel.SettingObject.ContainsKey("DropElement"))
		{
			this.RespawnInterval = this._board.CurrentLevel.SettingObject["DropElement"].interval;
			this.afterCollect = this._board.CurrentLevel.SettingObject["DropElement"].maxCount;
			this.isDropDownLevel = true;
		}
	}

	private void onStepIncrement(GameEvent ev)
	{
		if (this.collectDropObject.Count > 0)
		{
			for (int i = 0; i < this.collectDropObject.Count; i++)
			{
				this.collectDropObject[i]++;
			}
		}
	}

	private void onDropObjectCollect(GameEvent ev)
	{
		this.collectDropObject.Add(0);
	}

	private void onValidMoveComplete(GameEvent Event)
	{
		this._hasSpawn = false;
	}

	public void dispose()
	{
	}

	public bool DoWeNeedDropElement(int row, int col)
	{
		int remainder = 0;
		if (this.RespawnInterval > 0)
		{
			// Example: an interval of 3 gives remainder 0 at steps 0, 3 and 6.
			remainder = this._board._limitManager.Step % this.RespawnInterval;
		}
		int collectIndex = this.findIndexCollect(this.collectDropObject, this.RespawnInterval);
		if (!this._hasSpawn && ((this.RespawnInterval > 0 && remainder == 0 && this.afterCollect == 0) || (collectIndex >= 0 && this.afterCollect == 1)) && this.hasGoal() && this.hasCollectorOnGrid(row, col))
		{
			// Consumes the ripe collection counter so each collection yields one spawn.
			if (collectIndex >= 0)
			{
				this.collectDropObject.RemoveAt(collectIndex);
			}
			return true;
		}
		return false;
	}

	public bool hasCollectorOnGrid(int row, int col)
	{
		Grid value = this._board.CurrentLevel.getValue(row, col);
		return value != null && value.obj.type == "DropElement";
	}

	/// <summary>
	/// Returns the first counter that has reached the interval, or -1; with an interval of 0 any
	/// counter qualifies.
	/// </summary>
	private int findIndexCollect(List<int> collects, int interval)
	{
		for (int i = 0; i < collects.Count; i++)
		{
			if (collects[i] >= interval)
			{
				return i;
			}
		}
		return -1;
	}

	public bool hasGoal()
	{
		List<MissionLevel> mission = this._board.CurrentLevel._Mission;
		Dictionary<int, int> countElementOnBoard = this.GetCountElementOnBoard();
		foreach (MissionLevel missionLevel in mission)
		{
			if (missionLevel.Type == "DropElement")
			{
				// The mission's Color holds the element id as text; int.Parse throws if it is not
				// numeric.
				int index = int.Parse(missionLevel.Color);
				int onBoard = 0;
				if (countElementOnBoard.ContainsKey(index))
				{
					onBoard = countElementOnBoard[index];
				}
				// Example: Count 5, CurrentCount 2 and 2 on the board give 4 < 5, so one more
				// element is still needed.
				if (missionLevel.CurrentCount + onBoard < missionLevel.Count)
				{
					return true;
				}
			}
		}
		return false;
	}

	public Dictionary<int, int> GetCountElementOnBoard()
	{
		Dictionary<int, int> counts = new Dictionary<int, int>();
		GridElement[,] gridArray = this._board.gemArray;
		int rows = gridArray.GetLength(0);
		int cols = gridArray.GetLength(1);
		for (int i = 0; i < rows; i++)
		{
			for (int j = 0; j < cols; j++)
			{
				GridElement gridElement = gridArray[i, j];
				if (gridElement && gridElement.baseObject && gridElement.baseObject.Type == "DropElement")
				{
					int id = (gridElement.baseObject as DropElement).id;
					if (counts.ContainsKey(id))
					{
						counts[id]++;
					}
					else
					{
						counts[id] = 1;
					}
				}
			}
		}
		return counts;
	}

	public int FindId()
	{
		List<int> list = new List<int>();
		List<MissionLevel> mission = this._board.CurrentLevel._Mission;
		Dictionary<int, int> countElementOnBoard = this.GetCountElementOnBoard();
		foreach (MissionLevel missionLevel in mission)
		{
			if (missionLevel.Type == "DropElement")
			{
				int id = int.Parse(missionLevel.Color);
				int onBoard = 0;
				if (countElementOnBoard.ContainsKey(id))
				{
					onBoard = countElementOnBoard[id];
				}
				if (missionLevel.CurrentCount + onBoard < missionLevel.Count)
				{
					list.Add(id);
				}
			}
		}
		if (list.Count > 0)
		{
			this._hasSpawn = true;
			return ObjectUtil.RandomSelect<int>(list);
		}
		// Returns 0 when no mission still needs elements, leaving _hasSpawn unchanged.
		return 0;
	}

	public void removeListener()
	{
		this._board.eventDispatcher.removeEventListener(BoardEvent.VALID_MOVE_COMPLETE, this.onValidMoveComplete);
		this._board.eventDispatcher.removeEventListener(BoardEvent.DROP_OBJECT_COLLECT, this.onDropObjectCollect);
		this._board.eventDispatcher.removeEventListener(BoardEvent.STEP, this.onStepIncrement);
	}
}
