/*
 * Loads and queries level data stored as JSON text assets in Unity Resources and parsed with
 * FullSerializer. Load reads the reward table. CheckNewEpisode loads an episode's file on first
 * request, appends its contents to the shared LevelData, and records episode ids in loadEpisode so
 * later requests skip the file. The Get and search methods scan those lists linearly and return
 * null, or 0 for the boss search, when nothing matches. clear empties the lists and the
 * loaded-episode record together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FullSerializer;
using UnityEngine;

public class LevelManager
{
    public LevelData listLevels;
    public LevelExp levelsReward;


    public List<int> loadEpisode;


    public LevelManager()
    {
        levelsReward = new LevelExp();
        listLevels = new LevelData();
        loadEpisode = new List<int>();
    }

    public void Load()
    {
        // Reads the text asset Level/Reward, and deserialization writes the result into
        // levelsReward by reference.
        var data = Resources.Load("Level/Reward") as TextAsset;
        fsSerializer fsRewardSerializer = new fsSerializer();
        fsData fsRewardData = fsJsonParser.Parse(data.text);
        fsRewardSerializer.TryDeserialize(fsRewardData, ref levelsReward);
    }

    public void clear()
    {
        listLevels.clear();
        loadEpisode.Clear();
    }

    bool addLevels(string name)
    {
        try
        {
            // A missing asset gives null from the as-cast, and the method returns false. An
            // exception from parsing or deserializing is logged and also returns false.
            var data = Resources.Load("Level/levelData" + name) as TextAsset;
            if (data != null)
            {
                fsSerializer fsLevelSerializer = new fsSerializer();
                fsData fsLevelData = fsJsonParser.Parse(data.text);

                LevelData episodeData = new LevelData();
                fsLevelSerializer.TryDeserialize(fsLevelData, ref episodeData);

                // Only episodes, levels, tutorials and bonus levels from the file are appended
                // here. Fair levels and fairs are not merged.
                listLevels.episodes.AddRange(episodeData.episodes);
                listLevels.Levels.AddRange(episodeData.Levels);
                listLevels.tutorials.AddRange(episodeData.tutorials);

                listLevels.bonusLevel.AddRange(episodeData.bonusLevel);
                
                // Recording these ids lets CheckLoadEpisode treat the episodes as loaded on later
                // calls.
                foreach (var element in episodeData.episodes)
                {
                    loadEpisode.Add(element.id);
                }

                // Passes only this file's tutorials to the game's tutorial component, not the
                // accumulated list.
                Singleton<GameManager>.Instance._tutorial.init(episodeData.tutorials);

                return true;
            }

            return false;
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
            return false;
        }
    }
    
    /// <summary>
    /// Geting level from save by Id 
    /// </summary>
    /// <param name="LevelId"></param>
    /// <returns></returns>
    public BaseLevel GetLevel(int LevelId)
    {
        foreach (BaseLevel item in listLevels.Levels)
        {
            if (item.LevelID == LevelId)
            {
                return item;
            }
        }

        return null;
    }

    public MapEpisode GetEpisode(int EpisodeId)
    {
        if (listLevels == null || listLevels.episodes == null)
        {
            return null;
        }

        foreach (MapEpisode item in listLevels.episodes)
        {
            if (item.id == EpisodeId)
            {
                return item;
            }
        }

        return null;
    }

    /// <summary>
    /// Linear scan of the episode ids recorded by addLevels.
    /// </summary>
    public bool CheckLoadEpisode(int episodeID)
    {
        foreach (var element in loadEpisode)
        {
            if (element == episodeID)
            {
                return true;
            }
        }

        return false;
    }

    public MapEpisode GetFair(int EpisodeId)
    {
        foreach (MapEpisode item in listLevels.fairs)
        {
            if (item.id == EpisodeId)
            {
                return item;
            }
        }

        return null;
    }

    /// <summary>
    /// Both the episode id and the level id must match, and the first match in list order is
    /// returned.
    /// </summary>
    public BaseLevel GetFairLevel(int EpisodeId, int LevelID)
    {
        foreach (BaseLevel item in listLevels.fairLevel)
        {
            if (item.EpisodeID == EpisodeId && item.LevelID == LevelID)
            {
                return item;
            }
        }

        return null;
    }

    public bool CheckNewEpisode(int episodeID)
    {
        if (CheckLoadEpisode(episodeID))
        {
            return true;
        }
        // The asset name is the episode id, with GameMode.Relax appended in relax mode. In normal
        // mode, episode 3 reads Level/levelData3.
        string nameEpisode = episodeID.ToString();
        bool isRelax = Singleton<GameManager>.Instance.profileManager.profile.UserModeGame == GameMode.Relax;
        if (isRelax)
        {
            nameEpisode += GameMode.Relax;
        }

        return addLevels(nameEpisode);
    }

    /// <summary>
    /// Builds a new list on each call, so a caller can change it without touching listLevels.
    /// </summary>
    public List<BaseLevel> getBonusLevels(int episode)
    {
        List<BaseLevel> bonusList = new List<BaseLevel>();
        
        foreach (BaseLevel item in listLevels.bonusLevel)
        {
            if (item.EpisodeID == episode)
            {
                bonusList.Add(item);
            }
        }

        return bonusList;
    }

    public BaseLevel GetBonusLevel(int LevelId, int episode)
    {
        foreach (BaseLevel item in listLevels.bonusLevel)
        {
            if (item.LevelID == LevelId && item.EpisodeID == episode)
            {
                return item;
            }
        }

        return null;
    }

    /// <summary>
    /// Returns the id of the first boss level in the episode. If there is none it returns 0, so 0
    /// also serves as the not-found value.
    /// </summary>
    public int searchLevelBoss(int episode)
    {
        foreach (BaseLevel level in listLevels.Levels)
        {
            if (level.EpisodeID == episode && level.type == BaseLevel.TYPE_BOSS)
            {
                return level.LevelID;
            }
        }

        return 0;
    }
}
