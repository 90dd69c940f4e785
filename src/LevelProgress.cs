/*
 * Counts starts, failures and wins per level, and keeps bonus wins in a separate dictionary. For
 * bonus games the key is the episode number, and otherwise it is the level number. The GameCache
 * overloads choose the key and then call the int-and-type overloads. A missing key reads as zero,
 * and setWinLevel adds a key at 1 or increments an existing one.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class LevelProgress
{
    public Dictionary<int, int> Failed;
    public Dictionary<int, int> Start;

    public Dictionary<int, int> Win;
    
    public Dictionary<int, int> bonusLevel;

    public LevelProgress()
    {
        Failed = new Dictionary<int, int>();
        Start = new Dictionary<int, int>();
        Win = new Dictionary<int, int>();
        
        bonusLevel = new Dictionary<int, int>();
    }

    public void init(object levelProgress)
    {
       
    }

    void onLevelInited()
    {

    }

    public int getCountStartLevel(int level)
    {
        if (Start.ContainsKey(level))
        {
            return Start[level];
        }

        return 0;
    }
    
    public int getCountWinLevel(int level, string type)
    {
        // Bonus types read only bonusLevel and every other type reads Win. A missing key in either
        // dictionary returns 0.
        if (type == BaseLevel.TYPE_BONUS)
        {
            if (bonusLevel.ContainsKey(level))
            {
                return bonusLevel[level];
            }
        }
        else
        {
            if (Win.ContainsKey(level))
            {
                return Win[level];
            }
        }

        return 0;
    }

    public int getCountWinLevel(GameCache gameCache)
    {
        // Bonus wins are counted per episode: a bonus game in episode 4 reads bonusLevel[4],
        // whatever its level number.
        if (gameCache.type == BaseLevel.TYPE_BONUS)
        {
            return getCountWinLevel(gameCache.episode, gameCache.type);
        }
        else
        {
            return getCountWinLevel(gameCache.level, gameCache.type);
        }
    }

    public void setWinLevel(GameCache gameCache)
    {
        if (gameCache.type == BaseLevel.TYPE_BONUS)
        {
            setWinLevel(gameCache.episode, gameCache.type);
        }
        else
        {
            setWinLevel(gameCache.level, gameCache.type);
        }
    }
    
    public void setWinLevel(int level, string type)
    {
        // The first win stores 1 and each later win adds one. For type bonus and key 4, two wins
        // leave bonusLevel[4] at 2.
        if (type == BaseLevel.TYPE_BONUS)
        {
            if (bonusLevel.ContainsKey(level))
            {
                bonusLevel[level]++;
            }
            else
            {
                bonusLevel.Add(level, 1);
            }
        }
        else
        {
            if (Win.ContainsKey(level))
            {
                Win[level]++;
            }
            else
            {
                Win.Add(level, 1);
            }
        }
    }
}
