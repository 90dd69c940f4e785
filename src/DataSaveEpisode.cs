/*
 * Holds the saved progress of one episode: its per-level records plus boss and bonus flags, all
 * false when constructed, and finds a level record by id.
 */
using System.Collections.Generic;

public class DataSaveEpisode
{
    public bool isBossFight;
    public bool isBossOpen;
    public bool BonusLevelPassed;
    public bool BonusLevelOpen;
    public List<DataSaveLevel> saveLevels;
    public bool isOpenEpisode;
    public int selectedLevel;

    public DataSaveEpisode()
    {
        saveLevels = new List<DataSaveLevel>();
        isOpenEpisode = false;
        BonusLevelPassed = false;
        BonusLevelOpen = false;
        isBossFight = false;
        isBossOpen = false;
    }
    public DataSaveLevel getLevel(int id)
    {
        // Returns null when no record has the id; if ids repeat, the first match in list order
        // wins.
        return saveLevels.Find(x => x.id == id);
    }
}
