/*
 * Holds one game mode's map progress on top of User: the coin balance, boosters, opened episodes
 * with their per-level save records, statistics and the tutorials already queued. A fresh mode
 * goes through InitNewUser, which opens episode 1 with its first level open, grants seven boosters
 * and queues the first map tutorial. After a win, NextLevel advances CurrentLevel, marks and stars
 * the level, and opens the next level, or the next episode after a boss. checkNewTutorial then
 * queues tutorials and opens bonus levels at fixed CurrentLevel values. Balance changes dispatch a
 * global event through the game manager.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//класс описывает данные передвигаясь по карте

[System.Serializable]
public class UserData : User
{


    /// <summary>
    /// This is the serialised backing for UserBalance; assign through the property so that
    /// listeners are notified.
    /// </summary>
    [SerializeField]
    private int _UserBalance;

    /// <summary>
    /// Keyed by booster name and filled only by InitNewUser, which GetLevelBooster and
    /// checkNewTutorial depend on.
    /// </summary>
    public Dictionary<string,BoosterUserData> UserActviveBoosters;

    /// <summary>
    /// Keyed by episode id; an episode counts as open exactly when it has an entry here.
    /// </summary>
    public Dictionary<int,DataSaveEpisode> saveEpisode;

    public LevelProgress levelProgress;

    public Statistics statistics;

    public List<UserTutorial> userTutorials;


    #region notSaved

    [NonSerialized]
    public long LoginTime;

    public bool newUser;


    #endregion

    #region initAndProperties


    /// <summary>
    /// Passes an empty id and name to User and creates every collection except the boosters.
    /// </summary>
    public UserData() :base(string.Empty,string.Empty)
    {
        levelProgress = new LevelProgress();
        saveEpisode = new Dictionary<int, DataSaveEpisode>();
        statistics = new Statistics();
        userTutorials = new List<UserTutorial>();
    }

	public int UserBalance
	{
		get { return _UserBalance; }
		// Every assignment, even of an unchanged value, dispatches CHANGE_USER_BALANCE.
		set { _UserBalance = value;
			Singleton<GameManager>.Instance._GlobalEventDispatcher.dispatchEventWith(GameEvents.CHANGE_USER_BALANCE, false, null); }
	}

    #endregion

    #region methods

    public bool IsOpenEpisode(int id)
    {
        return saveEpisode.ContainsKey(id);
    }

    public DataSaveEpisode getSaveEpisode(int id)
    {
        if (!IsOpenEpisode(id))
        {
            return null;
        }
        return saveEpisode[id];
    }

    /// <summary>
    /// Gets the level.
    /// </summary>
    /// <returns>The level.</returns>
    /// <param name="episodeId">Episode identifier.</param>
    /// <param name="levelId">Level identifier.</param>
    public DataSaveLevel getSaveLevel(int episodeId,int levelId)
    {
        // Yields null when the episode is not open or has no level with that id.
        if (!IsOpenEpisode(episodeId))
        {
            return null;
        }

        return saveEpisode[episodeId].getLevel(levelId);
    }

    public void createNewSaveEpisode(int episodeID)
    {
        // Does nothing for an episode that already exists, or one that
        // levelManager.CheckNewEpisode rejects.
        if (IsOpenEpisode(episodeID))
        {
            return;
        }

        LevelManager levelManager = Singleton<GameManager>.Instance.levelManager;

        if (levelManager.CheckNewEpisode(episodeID))
        {
            MapEpisode cachedEpisode = levelManager.GetEpisode(episodeID);
            DataSaveEpisode saveEpisode = new DataSaveEpisode();

            // Copies level ids from the level manager's episode, opening only the first level and
            // closing the rest, all with zero stars.
            for (int i = 0; i < cachedEpisode.level.Count; i++)
            {
                DataSaveLevel saveLevel = new DataSaveLevel();
                saveLevel.id = cachedEpisode.level[i].id;
                saveLevel.star = 0;
                if (i == 0)
                {
                    saveLevel.type = DataSaveLevel.OPEN;
                }
                else
                {
                    saveLevel.type = DataSaveLevel.CLOSED;
                }
                saveEpisode.saveLevels.Add(saveLevel);
            }

            saveEpisode.isOpenEpisode = true;
            this.saveEpisode.Add(episodeID, saveEpisode);
        }
    }

    public int getCurrentEpisode()
    {
        // Scans episodes 5 down to 1 and returns the highest open one, defaulting to 1; episodes
        // above 5 are never considered.
        for(int i = 5;i >0; i--)
        {
            if (IsOpenEpisode(i))
            {
                return i;
            }
        }

        return 1;
    }

    public void InitNewUser()
    {
        newUser = true;
        CurrentLevel = 0;
        // Setting the balance through the property already dispatches the balance event during
        // initialisation.
        UserBalance = 0;
        createNewSaveEpisode(1);

        // The booster keys below are added with Add, which throws on a duplicate, so the
        // dictionary has to be fresh, as this line makes it.
        UserActviveBoosters = new Dictionary<string, BoosterUserData>();

        UserActviveBoosters.Add("BoosterBlueOsiris", new BoosterUserData("BoosterBlueOsiris"));
        UserActviveBoosters.Add("BoosterRedTot", new BoosterUserData("BoosterRedTot"));
        UserActviveBoosters.Add("BoosterGrayGor", new BoosterUserData("BoosterGrayGor"));
        UserActviveBoosters.Add("BoosterOrangeIsida", new BoosterUserData("BoosterOrangeIsida"));
        UserActviveBoosters.Add("BoosterPurpleAnubis", new BoosterUserData("BoosterPurpleAnubis"));
        UserActviveBoosters.Add("BoosterGreenHathor", new BoosterUserData("BoosterGreenHathor"));
        UserActviveBoosters.Add("BoosterYellowRa", new BoosterUserData("BoosterYellowRa"));

        userTutorials.Add(new UserTutorial(TutorialType.Map, 1));
    }
    /// <summary>
    /// Gets the level of current booster
    /// </summary>
    /// <returns>The level booster.</returns>
    /// <param name="name">Name.</param>
    public int GetLevelBooster(string name)
    {
        // Yields zero for a booster name that is not present.
        if (UserActviveBoosters.ContainsKey(name))
        {
            return UserActviveBoosters[name].level;
        }
        return 0;
    }

    public int nowDayYear()
    {
        DateTime time = DateTime.Now;
        // Encodes the local date as year times 1000 plus day of year, so the 45th day of year Y
        // gives Y*1000+45 and values order by date.
        return (time.Year * 1000) + time.DayOfYear;
    }

    public void NextLevel(GameCache gameCache,string type = "Level")
    {
        // When type is not GameManager.LEVEL_TYPE, no progress changes and only the tutorial check
        // runs.
        if (type == GameManager.LEVEL_TYPE)
        {
            if (gameCache.type == BaseLevel.TYPE_BONUS)
            {
                // The episode has to be open here, since getSaveEpisode returns null otherwise; a
                // bonus win sets BonusLevelPassed only once.
                DataSaveEpisode saveEpisode = getSaveEpisode(gameCache.episode);
                if (!saveEpisode.BonusLevelPassed)
                {
                    saveEpisode.BonusLevelPassed = true;
                    //проверяем все бонус левелы пройдены или нет
                    checkPassedBonusLevel();
                }
            }
            else
            {
                // CurrentLevel holds the next level to play: winning level 7 while CurrentLevel is
                // 7 raises it to 8 and sets newLevel, while replaying level 3 leaves it alone.
                if (gameCache.level + 1 > CurrentLevel)
                {
                    //increase current levels
                    this.CurrentLevel = gameCache.level + 1;
                    gameCache.newLevel = true;
                    Singleton<GameManager>.Instance._GlobalEventDispatcher.dispatchEventWith(GameEvents.WIN_LEVEL_NEW_LEVEL, false, null);
                }

                //get save level
                DataSaveLevel saveLevel = getSaveLevel(gameCache.episode,gameCache.level);
                // The save record has to exist for this episode and level; every win marks it
                // passed.
                saveLevel.type = DataSaveLevel.PASSED;

                int stars = gameCache.stars;
                // Stars only ever rise, and the three-star event fires only when a standard level
                // improves to three.
                if (saveLevel.star < stars)
                {
                    saveLevel.star = stars;
                    if (gameCache.type == BaseLevel.TYPE_STANDART && gameCache.stars == 3)
                    {
                        Singleton<GameManager>.Instance._GlobalEventDispatcher.dispatchEventWith(GameEvents.WIN_LEVEL_3STAR, false, null);
                    }
                }

                if (gameCache.type == BaseLevel.TYPE_BOSS)
                {
                    DataSaveEpisode saveEpisode = getSaveEpisode(gameCache.episode);
                    // The first boss win opens the next episode and sets isBossFight, so later
                    // boss wins do nothing here; newLevel is cleared and openNewEpisode is set
                    // instead.
                    if (saveEpisode != null && !saveEpisode.isBossFight)
                    {
                        createNewSaveEpisode(gameCache.episode + 1);
                        saveEpisode.isBossFight = true;
                        gameCache.openNewEpisode = true;
                        gameCache.newLevel = false;
                    }
                }
                else if (gameCache.type == BaseLevel.TYPE_STANDART)
                {
                    // Opens level+1 in the same episode when that record exists and is not passed,
                    // then checks whether the boss level can open.
                    OpenNextLevel(gameCache.episode, gameCache.level + 1);
                    CheckOpenBossLevel(gameCache.episode);
                }
            }          
        }
        checkNewTutorial();
    }

    void checkPassedBonusLevel()
    {
        // Episodes 1 to 5 must all exist with their bonus passed; the first missing or unpassed
        // episode ends the check, and otherwise WIN_ALL_BONUS_LEVEL fires.
        for (int i = 1; i < 6; i++)
        {
            DataSaveEpisode saveEpisode = getSaveEpisode(i);
            if (saveEpisode == null || !saveEpisode.BonusLevelPassed)
            {
                return;
            }
        }

        //all level passed
        Singleton<GameManager>.Instance._GlobalEventDispatcher.dispatchEventWith(GameEvents.WIN_ALL_BONUS_LEVEL, false, null);
    }

    void checkNewTutorial()
    {
        // When CurrentLevel first reaches 11, 32, 53, 74 or 95, the bonus level of episode 1 to 5
        // opens and its GameRoom tutorial is queued. The method then returns, which skips the map
        // tutorial checks below.
        if (CurrentLevel == 11 )
        {
            if (!checkTutorial(TutorialType.GameRoom, 1))
            {
                DataSaveEpisode saveEpisode = getSaveEpisode(1);
                saveEpisode.BonusLevelOpen = true;
                userTutorials.Add(new UserTutorial(TutorialType.GameRoom, 1));
                return;
            }

        }else if (CurrentLevel == 32 )
        {
            if (!checkTutorial(TutorialType.GameRoom, 2))
            {
                DataSaveEpisode saveEpisode = getSaveEpisode(2);
                saveEpisode.BonusLevelOpen = true;
                userTutorials.Add(new UserTutorial(TutorialType.GameRoom, 2));
                return;
            }

        }else if (CurrentLevel == 53 )
        {
            if (!checkTutorial(TutorialType.GameRoom, 3))
            {
                DataSaveEpisode saveEpisode = getSaveEpisode(3);
                saveEpisode.BonusLevelOpen = true;
                userTutorials.Add(new UserTutorial(TutorialType.GameRoom, 3));
                return;
            }

        }else if (CurrentLevel == 74 )
        {
            if (!checkTutorial(TutorialType.GameRoom, 4))
            {
                DataSaveEpisode saveEpisode = getSaveEpisode(4);
                saveEpisode.BonusLevelOpen = true;
                userTutorials.Add(new UserTutorial(TutorialType.GameRoom, 4));
                return;
            }

        }else if (CurrentLevel == 95 )
        {

            if (!checkTutorial(TutorialType.GameRoom, 5))
            {
                DataSaveEpisode saveEpisode = getSaveEpisode(5);
                saveEpisode.BonusLevelOpen = true;
                userTutorials.Add(new UserTutorial(TutorialType.GameRoom, 5));
                return;
            }
        }

        // The second map tutorial is queued once, when CurrentLevel is 6.
        if (CurrentLevel == 6 )
        {
            if (!checkTutorial(TutorialType.Map, 2))
            {
                userTutorials.Add(new UserTutorial(TutorialType.Map, 2));
            }
        }

        
        if (CurrentLevel > 22)
        {
            if (!checkTutorial(TutorialType.Map, 3))
            {
                // Past level 22, the third map tutorial is queued only when the balance is at
                // least 400 and BoosterGrayGor is at level 1; the indexer throws if that booster
                // key is missing.
                if (UserBalance >= 400 && UserActviveBoosters["BoosterGrayGor"].level == 1)
                {
                    userTutorials.Add(new UserTutorial(TutorialType.Map, 3));
                }
            }
        }
    }

    public void checkBonusTutorial(int episode)
    {
        // Queues the GameRoom tutorial for the episode once; repeated calls add nothing.
        if (!checkTutorial(TutorialType.GameRoom, episode))
        {
            userTutorials.Add(new UserTutorial(TutorialType.GameRoom, episode));
        }
    }

    bool checkTutorial(TutorialType type, int id)
    {
        // Returns true only when a queued tutorial matches both the type and the id.
        if (userTutorials.Count > 0)
        {
            foreach (UserTutorial tutorial in userTutorials)
            {
                if (tutorial.type == type && tutorial.id == id)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /// <summary>
    /// Проверяем пройшли ли мы все обычные уровни за исключением босс уровня.
    /// </summary>
    /// <param name="episode">Episode.</param>

    void CheckOpenBossLevel(int episode)
    {
        DataSaveEpisode saveEpisode = getSaveEpisode(episode);
        if (saveEpisode.isBossOpen)
        {
            //если мы наткнулись на открытый босс уровень, то повторно ничего не проверяем!
            return;
        }
        List<DataSaveLevel> list = saveEpisode.saveLevels;
        foreach (DataSaveLevel save in list)
        {
            //проходим все кроме босса!
            if (save.id == episode * 21)
            {
                continue;
            }
            if (save.type != DataSaveLevel.PASSED)
            {
                return;
            }
        }

        //босс уровень открыт так как все обычные прошли 
        saveEpisode.isBossOpen = true;
    }

    public void OpenNextLevel(int episodeID, int levelID)
    {
        DataSaveLevel level = getSaveLevel(episodeID, levelID);
        // Passed levels keep their state, so a replay does not reopen them, and missing records
        // are ignored.
        if (level != null && level.type != DataSaveLevel.PASSED)
        {
            level.type = DataSaveLevel.OPEN;
        }
    }

    public bool CheckBalance(int price)
    {
        return UserBalance >= price;
    }

    public bool DiscardBalance(int price)
    {
        // A balance of 500 with price 400 leaves 100 and returns true; with price 600 nothing
        // changes and false is returned.
        if (UserBalance >= price)
        {
            UserBalance -= price;
            return true;
        }
        return false;
    }

    public int countOpenSacrofag()
    {
        // Counts passed non-boss levels across all opened episodes, skipping id episode * 21 as
        // CheckOpenBossLevel does.
        int countOnMap = 0;
        if (saveEpisode != null)
        {
            foreach (KeyValuePair<int, DataSaveEpisode> kvp in saveEpisode)
            {
                List<DataSaveLevel> list = kvp.Value.saveLevels;
                foreach (DataSaveLevel save in list)
                {
                    //проходим все кроме босса!
                    if (save.id == kvp.Key * 21)
                    {
                        continue;
                    }
                    if (save.type == DataSaveLevel.PASSED)
                    {
                        countOnMap += 1;

                    }
                }
            }
        }
        return countOnMap;
    }

    #endregion
}
