/*
 * Serializable catalogue of main levels, episodes, tutorials, fair levels, fair episodes and bonus
 * levels. The constructor creates every list, so deserialization and later AddRange calls start
 * from empty collections. clear empties all six lists in place.
 */
using System.Collections.Generic;

[System.Serializable]
public class LevelData
{
    public List<BaseLevel> Levels;
    public List<MapEpisode> episodes;
    public List<TutorialLevel> tutorials;

    public List<BaseLevel> fairLevel;
    public List<MapEpisode> fairs;

    public List<BaseLevel> bonusLevel;

    public LevelData()
    {
        Levels = new List<BaseLevel>();
        episodes = new List<MapEpisode>();
        tutorials = new List<TutorialLevel>();

        fairLevel = new List<BaseLevel>();
        fairs = new List<MapEpisode>();

        bonusLevel = new List<BaseLevel>();
    }

    public void clear()
    {
        Levels.Clear();
        episodes.Clear();
        tutorials.Clear();

        bonusLevel.Clear();

        fairLevel.Clear();
        fairs.Clear();
    }
}
