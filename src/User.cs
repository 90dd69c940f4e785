/*
 * Describes a player or friend with name fields, a current level and per-level scores. Scores live
 * in two stores chosen by the game manager's current type: a flat list for the level type, and
 * lists keyed by episode for the fair type. GetScore and SetScore both read that type on every
 * call. Episode numbers are derived from levels at fifteen levels per episode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class User
{
    public int CurrentLevel;
    [NonSerialized]
    public string FirstName;
    public string LastName;
    string _fullName;
    public string id;
    public string Name; //also used in the list of friends
    public string photo;


    public List<LevelScore> LevelScoreList = new List<LevelScore>();
    public Dictionary<int,List<LevelScore>> FairLevelScoreList = new Dictionary<int, List<LevelScore>>();



    public User(string id = "", string Name = "")
    {
        this.id = id;
        this.Name = Name;
       
    }

    public string FullName {
        get {
      
            // With no full name set, the getter joins the first and last names with a space.
            if(_fullName == null || _fullName == string.Empty){
                return FirstName + " " + LastName;
            }
            return _fullName;
        }
        set{
            _fullName = value;
        }
    
    }
  
    public float GetScore(int _level, int episodeID = 0)
    {
       
        string type = Singleton<GameManager>.Instance.type;
        // Any other type returns zero, as does a level that has no entry.
        if (type == GameManager.LEVEL_TYPE)
        {
            foreach (LevelScore l in LevelScoreList)
            {
                if (l._Level == _level)
                {
                    return l.Score;
                }
            }
        }
        else if (type == GameManager.FAIR_TYPE)
        {
            List<LevelScore> _list;
            // An episode with no list, or a null list, also yields zero.
            if (FairLevelScoreList.TryGetValue(episodeID, out _list) && _list != null)
            {
                foreach (LevelScore l in _list)
                {
                    if (l._Level == _level)
                    {
                        return l.Score;
                    }
                }
            }
        }


        return 0;
    }

    /// <summary>
    /// Sets the score.
    /// </summary>
    /// <param name="_level">Level.</param>
    /// <param name="score">Score.</param>
    /// <param name="episodeID">Episode identifier.</param>

    public void SetScore(int _level, float score, int episodeID = 0)
    {
     
        // Every entry that matches the level gets SetScoreMax, and a new entry is added only when
        // none matched.
        bool added = false;

        string type = Singleton<GameManager>.Instance.type;
        if (type == GameManager.LEVEL_TYPE)
        {
            foreach (LevelScore l in LevelScoreList)
            {
                if (l._Level == _level)
                {
                    l.SetScoreMax(score);
                    added = true;
                }
            }

            if (!added)
            {
                LevelScoreList.Add(new LevelScore(_level, score));
            }
        }
        else if (type == GameManager.FAIR_TYPE)
        {
            List<LevelScore> _list;
            // TryGetValue leaves _list null for a missing episode, so a new list is created and
            // written back below; for an existing list the write-back stores the same list.
            FairLevelScoreList.TryGetValue(episodeID, out _list);
            if (_list == null)
            {
                _list = new List<LevelScore>();
            }

            foreach (LevelScore l in _list)
            {
                if (l._Level == _level)
                {
                    l.SetScoreMax(score);
                    added = true;
                }
            }

            if (!added)
            {
                _list.Add(new LevelScore(_level, score));
            }

            FairLevelScoreList[episodeID] = _list;
        }

    }

    public int getEpisode(int level =0)
    {
        //вычисляем именно по текущему левелу!!!
        if (level == 0)
        {
            // A level argument of zero means the episode is taken from CurrentLevel.
            return calculateEpisode(CurrentLevel);
        }
        return calculateEpisode(level);
    }

	public int calculateEpisode(int level)
    {
        // Level 15 gives 15 % 15 == 0 and so episode 15 / 15 = 1, level 16 gives 16 / 15 + 1 = 2,
        // and level 0 gives episode 0.
        if (level%15 == 0)
        {
            return level / 15;
        }
		return (level / 15) + 1;
    }

}
