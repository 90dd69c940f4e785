/*
 * Shows achievement pop-ups when the game room opens. init keeps the room manager and profile,
 * then shows one pop-up for the first pending completed achievement. It then grants the
 * sarcophagus-unlock achievement if the profile lacks it and its counter has reached the target.
 * dispose does nothing.
 */
using System.Collections.Generic;

public class GameRoomAchievementsManager {

    private Profile profile;

    private ProfileManager profileManager;

    private GameRoomManager gameRoomManager;


    public void init(GameRoomManager _gameRoomManager)
    {
        gameRoomManager = _gameRoomManager;

        GameManager _GameManager = Singleton<GameManager>.Instance;
        profileManager = _GameManager.profileManager;
        profile = _GameManager.profileManager.profile;

        List<Achievements> achievements = _GameManager.profileManager.profile.achievements;

        // Only the first pending achievement gets a pop-up, but the whole list is cleared, so the
        // others are dropped and nothing repeats on the next init.
        if (Singleton<GameManager>.Instance.achievementsManager.achievementsComplete.Count > 0)
        {
            gameRoomManager.popUpManager.ShowOnly("AchievmentsSmall", false, null, Singleton<GameManager>.Instance.achievementsManager.achievementsComplete[0].ToString());
            Singleton<GameManager>.Instance.achievementsManager.achievementsComplete.Clear();
        }

        if (achievements.IndexOf(Achievements.UnlockSarcofag) < 0)
        {
            onOpenNewSarcofag();
        }

    }


    /// <summary>
    /// Grants only when the stored count equals COUNT_OPEN_SARCOFAG exactly. It saves the profile
    /// before the pop-up, and init's IndexOf check stops a second grant.
    /// </summary>
    private void onOpenNewSarcofag()
    {
        if (profile.achievementsCount.ContainsKey(Achievements.UnlockSarcofag)
            && profile.achievementsCount[Achievements.UnlockSarcofag] == AchievementsManager.COUNT_OPEN_SARCOFAG)
        {
            profile.achievements.Add(Achievements.UnlockSarcofag);
            profileManager.saveCurrentProfile();

            gameRoomManager.popUpManager.ShowOnly("AchievmentsSmall", false, null, Achievements.UnlockSarcofag.ToString());
        }
    }


    public void dispose()
    {

    }


}
