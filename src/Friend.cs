/*
 * Holds a friend's id, name, avatar and per-level scores, and GetScore looks a level up in that
 * list, yielding zero when no entry exists.
 */
using System.Collections.Generic;
using UnityEngine;

public class Friend
{
    public int CurrentLevel;
    public string id;
    public string Name;
    public Texture2D Avatar;

    public List<LevelScore> LevelScoreList = new List<LevelScore>();

    public Friend(string _id, string _name)
    {
        id = _id;
        Name = _name;
    }

    /// <summary>
    /// The picture URL argument is not kept, and one score entry is seeded for the given level.
    /// </summary>
    public Friend(string _id, string _name, string _picURL, float score, int _level)
    {
        id = _id;
        Name = _name;
        LevelScoreList.Add(new LevelScore(_level,score));
    }

    public Texture2D UserImage()
    {
        return Avatar;
    }

    public float GetScore(int _level)
    {
        if (LevelScoreList.Find(l => l._Level == _level) != null)
            return LevelScoreList.Find(l => l._Level == _level).Score;
        else
            return 0;
    }

}
