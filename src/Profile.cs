/*
 * Stores one named player profile with separate progress data for each game mode, along with the
 * achievements and the options. Setting UserModeGame records the mode in options, lazily creates
 * and initialises that mode's UserData, makes it the value returned by userData, and saves the
 * profile through the profile manager. init has to run after a profile is created or loaded,
 * because currentUserData is not serialised and stays null until the mode setter runs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class Profile
{

    #region units

    [SerializeField]
    public string name;

    [SerializeField]
    private UserData relax;
    [SerializeField]
    private UserData casual;
    [SerializeField]
    private UserData expert;

    [SerializeField]
    public List<Achievements> achievements;

    [SerializeField]
    public Options options;


    [SerializeField]
    public Dictionary<Achievements, int> achievementsCount;


    [NonSerialized]
    private UserData currentUserData;

    #endregion

    #region constructors_inits

    public Profile()
    {
        options = new Options();
        achievements = new List<Achievements>();
        achievementsCount = new Dictionary<Achievements, int>();   //id + count
    }
  
    public void init(string currentProfile)
    {
        this.name = currentProfile;
        // Feeding the stored mode back through the setter rebuilds currentUserData.
        UserModeGame = options.gameMode;
    }

    #endregion

    #region Properties

    public GameMode UserModeGame
    {
        get { return options.gameMode; }

        set
        {
            options.gameMode = value;
            if (value == GameMode.Casual)
            {
                if (casual == null)
                {
                    casual = new UserData();
                    casual.InitNewUser();
                }
                currentUserData = casual;

            }
            else if (value == GameMode.Expert)
            {
                if (expert == null)
                {
                    expert = new UserData();
                    expert.InitNewUser();
                }
                currentUserData = expert;
            }
            else if (value == GameMode.Relax)
            {
                if (relax == null)
                {
                    relax = new UserData();
                    relax.InitNewUser();
                }
                currentUserData = relax;
            }

            // Every mode change, including the one init makes, saves the current profile.
            Singleton<GameManager>.Instance.profileManager.saveCurrentProfile();
        }
    }

    public UserData userData
    {
        get { return currentUserData; }
    }


    #endregion
    #region methods

    public void save()
    {
        // Writes the file as the profile name plus .profile; errors are logged and not rethrown.
        try
        {
            Singleton<GameManager>.Instance.saver.Save<Profile>(name + ".profile", this);
        }
        catch (Exception e)
        {
            Debug.Log(e.Message);
        }
    }

    public string getMd5Hash()
    {
        // Hashes the same file that save writes, named as the profile name plus .profile.
        return Singleton<GameManager>.Instance.saver.GetHash(name + ".profile");
    }

    #endregion

}
