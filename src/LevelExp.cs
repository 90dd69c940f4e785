/*
 * Holds the reward list. GetExperience returns the first reward whose id, type and episode match
 * the cache's level, type and episode, or null when none match.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelExp
{
    public LevelExp()
    {
        levelReward = new List<LevelReward>();
    }

    public List<LevelReward> levelReward { get; set; }

    public LevelReward GetExperience(GameCache cache)
    {
        return levelReward.Find(e => e.id == cache.level && e.type == cache.type && e.episode == cache.episode);
    }

    public void fromJson(string data)
    {
        LevelExp levelRewardTemp = UnityEngine.JsonUtility.FromJson<LevelExp>(data);
        levelReward = levelRewardTemp.levelReward;
    }
}
