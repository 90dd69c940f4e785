/*
 * Map layout of an episode, made of its id and the positioned regular and bonus level entries.
 */
using System.Collections.Generic;

public class MapEpisode
{
    public int id;
    public List<MapLevel> level = new List<MapLevel>();
    public List<MapLevel> bonusLevel = new List<MapLevel>();
}
