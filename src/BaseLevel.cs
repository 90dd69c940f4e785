/*
 * Serializable description of one level: grid size, cells, layers, a move or time limit, missions,
 * color weights, star score thresholds and drop chances. InitialLevel zeroes the limit counter and
 * resets every mission. UpdateGoals then lowers the count of matching unfinished missions as
 * pieces of a type are cleared. getValue turns a row and column into the string key that the grid
 * dictionary uses, and returns null outside the Width by Height bounds.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class BaseLevel
{
    public static string TYPE_STANDART = "standart";

    public static string TYPE_BOSS = "boss";

    public static string TYPE_BONUS = "bonus";
    
    public Dictionary<string, SettingElement> SettingObject = new Dictionary<string, SettingElement>();
   
    public int LevelID;
    public int Height;
    public int Width;
    /// <summary>
    /// Each cell is keyed by the decimal string of getIndex(row, col), not by the integer itself.
    /// </summary>
    public Dictionary<string, Grid> grid = new Dictionary<string, Grid>();
    public Dictionary<string, Dictionary<string, Elem>> Layers = new Dictionary<string, Dictionary<string, Elem>>();
    public LimitLevel limit;
    public int difficulty;
    public List<MissionLevel> _Mission = new List<MissionLevel>();
    public int EpisodeID;
    public bool LevelComplete = false;
    public string type;
    public Dictionary<string, float> ColorsWeight = new Dictionary<string, float>();
    public Dictionary<string, float> ColorsWeightEasy = new Dictionary<string, float>();
    /// <summary>
    /// GetStar reads indices 0, 1 and 2, so the level data must supply all three thresholds in
    /// ascending order. The capacity argument adds no entries.
    /// </summary>
    public List<int> scores = new List<int>(3);

    public Dictionary<string, ChanceDropObject> chanceDrop = new Dictionary<string, ChanceDropObject>();
    public List<int> spawnPoint = new List<int>();
    public List<int> collector = new List<int>();

    public BaseLevel()
    {
    }

    public void InitialLevel()
    {
        // Assumes limit was filled in by the loaded data. The counter restarts at zero before the
        // missions reset.
        limit.current = 0;
        ResetGoalLevel();
    }

    public int GetGridHeigth()
    {
        return Height;
    }

    public int GetGridWidth()
    {
        return Width;
    }

    public void ResetGoalLevel()
    {
        foreach (var item in _Mission)
        {
            item.ResetGoal();
        }
    }

    /// <summary>
    /// Updating all missions in case there's needed mission
    /// </summary>
    /// <param name="type"></param>
    public void UpdateGoals(string type)
    {
        foreach (var item in _Mission)
        {
            if (item.isComplete() == false && item.Type == type)
            {
                // Only unfinished missions of the given type lose one from their remaining count.
                // The completion flag is set when that count reaches exactly zero.
                item.CurrentCount--;

                if (item.CurrentCount == 0)
                {
                    item._isComplete = true;
                }
            }
        }
    }

    /// <summary>
    /// Tests the highest threshold first. With scores 1000, 2000 and 3000, a score of 2500 fails
    /// the 3000 test and returns 2, and a score below 1000 returns 0.
    /// </summary>
    public int GetStar(float _Score)
    {
        if (_Score >= scores[2])
        {
            return 3;
        }

        if (_Score >= scores[1])
        {
            return 2;
        }

        if (_Score >= scores[0])
        {
            return 1;
        }

        return 0;
    }

    /// <summary>
    /// Returning cell in required position
    /// </summary>
    /// <param name="row"></param>
    /// <param name="col"></param>
    /// <returns></returns>
    public Grid getValue(int row, int col)
    {
        // Out-of-range coordinates return null before the dictionary is touched, so cells past an
        // edge read as null.
        if ((row >= 0 && row < Height) && (col >= 0 && col < Width))
        {
            int index = getIndex(row, col);
            return grid[ "" + index];
        }

        return null;
    }

    /// <summary>
    ///  Getting cell index by simple math
    /// </summary>
    /// <param name="row"></param>
    /// <param name="col"></param>
    /// <returns></returns>
    public int getIndex(int row, int col)
    {
        // Row-major index: on a 9-wide board, row 2 column 3 gives 2*9+3 = 21, stored under the
        // key "21".
        return row * Width + col;
    }
}
