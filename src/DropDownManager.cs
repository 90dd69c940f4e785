using System;
using System.Collections.Generic;

/// <summary>
/// Decides when a collectable drop element may spawn. It uses either a step interval or a delay
/// after each collection, as the level's DropElement setting chooses.
/// </summary>
public class DropDownManager
{
	public bool isDropDownLevel;

	public Board _board;

	public int afterCollect;

	public int RespawnInterval;

	public bool _hasSpawn;

	public List<int> collectDropObject;

	public DropDownManager(Board board)
	{
		this.collectDropObject = new List<int>();
		this._board = board;
		this._board.eventDispatcher.addEventListener(BoardEvent.VALID_MOVE_COMPLETE, new EventDispatcher.EventDelegate(this.onValidMoveComplete));
		this._board.eventDispatcher.addEventListener(BoardEvent.DROP_OBJECT_COLLECT, new EventDispatcher.EventDelegate(this.onDropObjectCollect));
		this._board.eventDispatcher.addEventListener(BoardEvent.STEP, new EventDispatcher.EventDelegate(this.onStepIncrement));
		if (this._board.CurrentLevel.SettingObject.ContainsKey("DropElement"))
		{
			this.RespawnInterval = this._board.CurrentLevel.SettingObject["DropElement"].interval;
			this.afterCollect = this._board.CurrentLevel.SettingObject["DropElement"].maxCount;
			this.isDropDownLevel = true;
		}
	}

	private void onStepIncrement(GameEvent ev)
	{
		// Each entry counts the steps since one collection.
		if (this.collectDropObject.Count > 0)
		{
			for (int i = 0; i < this.collectDropObject.Count; i++)
			{
				List<int> list;
				int index;
				(list = this.collectDropObject)[index = i] = list[index] + 1;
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

	public bool DoWeNeedDropElement(int param1, int param2)
	{
		int num = 0;
		if (this.RespawnInterval > 0)
		{
			// A spawn is due when the step count is a multiple of the interval, for example steps
			// 5, 10 and 15 with an interval of 5.
			num = this._board._limitManager.Step % this.RespawnInterval;
		}
		int num2 = this.findIndexCollect(this.collectDropObject, this.RespawnInterval);
		// afterCollect 0 spawns on the interval. afterCollect 1 spawns once a collection has
		// waited at least the interval. At most one spawn happens per move, and only while a goal
		// still lacks items and the cell holds a collector.
		if (!this._hasSpawn && ((this.RespawnInterval > 0 && num == 0 && this.afterCollect == 0) || (num2 >= 0 && this.afterCollect == 1)) && this.hasGoal() && this.hasCollectorOnGrid(param1, param2))
		{
			if (num2 >= 0)
			{
				// This consumes the collection that triggered the spawn, so each collection yields
				// one spawn.
				this.collectDropObject.RemoveAt(num2);
			}
			return true;
		}
		return false;
	}

	public bool hasCollectorOnGrid(int param1, int param2)
	{
		Grid value = this._board.CurrentLevel.getValue(param1, param2);
		return value != null && value.obj.type == "DropElement";
	}

	private int findIndexCollect(List<int> param1, int param2)
	{
		for (int i = 0; i < param1.Count; i++)
		{
			if (param1[i] >= param2)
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
				int index = int.Parse(missionLevel.Color);
				int num = 0;
				if (countElementOnBoard.ContainsKey(index))
				{
					num = countElementOnBoard[index];
				}
				// A goal still needs items when the ones collected plus those already on the board
				// fall short of the target.
				if (missionLevel.CurrentCount + num < missionLevel.Count)
				{
					return true;
				}
			}
		}
		return false;
	}

	public Dictionary<int, int> GetCountElementOnBoard()
	{
		Dictionary<int, int> dictionary = new Dictionary<int, int>();
		GridElement[,] gridArray = this._board.gemArray;
		int length = gridArray.GetLength(0);
		int length2 = gridArray.GetLength(1);
		for (int i = 0; i < length; i++)
		{
			for (int j = 0; j < length2; j++)
			{
				GridElement gridElement = gridArray[i, j];
				if (gridElement && gridElement.baseObject && gridElement.baseObject.Type == "DropElement")
				{
					int id = (gridElement.baseObject as DropElement).id;
					if (dictionary.ContainsKey(id))
					{
						Dictionary<int, int> dictionary2;
						int key;
						(dictionary2 = dictionary)[key = id] = dictionary2[key] + 1;
					}
					else
					{
						dictionary[id] = 1;
					}
				}
			}
		}
		return dictionary;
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
				int num = int.Parse(missionLevel.Color);
				int num2 = 0;
				if (countElementOnBoard.ContainsKey(num))
				{
					num2 = countElementOnBoard[num];
				}
				if (missionLevel.CurrentCount + num2 < missionLevel.Count)
				{
					list.Add(num);
				}
			}
		}
		if (list.Count > 0)
		{
			this._hasSpawn = true;
			// Returns 0 when no goal needs items. Otherwise it marks this move as spawned and
			// picks a random id that still needs items.
			return ObjectUtil.RandomSelect<int>(list);
		}
		return 0;
	}

	public void removeListener()
	{
		this._board.eventDispatcher.removeEventListener(BoardEvent.VALID_MOVE_COMPLETE, new EventDispatcher.EventDelegate(this.onValidMoveComplete));
		this._board.eventDispatcher.removeEventListener(BoardEvent.DROP_OBJECT_COLLECT, new EventDispatcher.EventDelegate(this.onDropObjectCollect));
		this._board.eventDispatcher.removeEventListener(BoardEvent.STEP, new EventDispatcher.EventDelegate(this.onStepIncrement));
	}
}
