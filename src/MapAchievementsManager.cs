/*
 * Awards three map achievements: every booster opened, every booster at level 3 or higher, and the
 * closed pyramid clicked a set number of times. init shows the first queued completed-achievement
 * popup and clears the queue, then subscribes a handler only for each achievement the profile does
 * not already hold. Once a handler's condition is met, it removes its own listener, adds the
 * achievement to the profile, saves it and shows the "AchievmentsSmall" popup. dispose removes all
 * three listeners and is called from Map.OnDestroy.
 */
using System;
using System.Collections.Generic;


public class MapAchievementsManager
{
    Map map;
    Profile profile;
    ProfileManager profileManager;
    public MapAchievementsManager(){
    }

    public void init(Map _map)
    {
        // Every handler relies on the map, profile manager and profile stored here.
        map = _map;
        profileManager = Singleton<GameManager>.Instance.profileManager;
        profile = profileManager.profile;
        List<Achievements> list = profile.achievements;

        if (Singleton<GameManager>.Instance.achievementsManager.achievementsComplete.Count > 0)
        {
            // Only the first queued achievement gets a popup; clearing the list drops the rest.
            map.popUpManager.ShowOnly("AchievmentsSmall", false, null, Singleton<GameManager>.Instance.achievementsManager.achievementsComplete[0].ToString());
            Singleton<GameManager>.Instance.achievementsManager.achievementsComplete.Clear();
        }

        if(list.IndexOf(Achievements.OpenAllBooster) < 0)
        {
            Singleton<GameManager>.Instance._GlobalEventDispatcher.addEventListener(GameEvents.OPEN_NEW_BOOSTER, onOpenNewBooster);
        }

        if (list.IndexOf(Achievements.UpgradeAllBooster) < 0)
        {
            // Both booster handlers listen to the same OPEN_NEW_BOOSTER event, and each checks its
            // own condition.
            Singleton<GameManager>.Instance._GlobalEventDispatcher.addEventListener(GameEvents.OPEN_NEW_BOOSTER, onUpgradeAllBooster);
        }

        if (list.IndexOf(Achievements.ClickCloseDoor) < 0)
        {
            Singleton<GameManager>.Instance._GlobalEventDispatcher.addEventListener(GameEvents.CLICK_CLOSED_PYRAMID, onClickClosedPyramid);
        }

    }

    /// <summary>
    /// The click count is kept in profile.achievementsCount, so it builds up across sessions
    /// whenever the profile is saved. The equality test awards the achievement on the click that
    /// reaches COUNT_CLICK_CLOSE_DOOR, and the listener is removed at that point.
    /// </summary>
    private void onClickClosedPyramid(GameEvent e)
    {
        if (profile.achievementsCount.ContainsKey(Achievements.ClickCloseDoor))
        {
            profile.achievementsCount[Achievements.ClickCloseDoor] += 1;
        }
        else
        {
            profile.achievementsCount.Add(Achievements.ClickCloseDoor, 1);
        }

        if (profile.achievementsCount[Achievements.ClickCloseDoor] == AchievementsManager.COUNT_CLICK_CLOSE_DOOR)
        {
            Singleton<GameManager>.Instance._GlobalEventDispatcher.removeEventListener(GameEvents.CLICK_CLOSED_PYRAMID, onClickClosedPyramid);
            profile.achievements.Add(Achievements.ClickCloseDoor);
            profileManager.saveCurrentProfile();
            map.popUpManager.ShowOnly("AchievmentsSmall", false, null, Achievements.ClickCloseDoor.ToString());


        }
    }

    /// <summary>
    /// Returns at the first active booster below level 3, so only a full set at level 3 or more
    /// passes; an empty booster dictionary passes at once. The second achievements check stops a
    /// duplicate entry.
    /// </summary>
    private void onUpgradeAllBooster(GameEvent e)
    {

        Dictionary<string, BoosterUserData> boosters = Singleton<GameManager>.Instance.User.UserActviveBoosters;
        foreach(KeyValuePair<string, BoosterUserData> entry in boosters)
        {
            if(entry.Value.level < 3)
            {
                return;
            }
        }
        if (profile.achievements.IndexOf(Achievements.UpgradeAllBooster) < 0)
        {
            Singleton<GameManager>.Instance._GlobalEventDispatcher.removeEventListener(GameEvents.OPEN_NEW_BOOSTER, onUpgradeAllBooster);
            profile.achievements.Add(Achievements.UpgradeAllBooster);
            profileManager.saveCurrentProfile();
            map.popUpManager.ShowOnly("AchievmentsSmall", false, null, Achievements.UpgradeAllBooster.ToString());

        }
    }

    /// <summary>
    /// A level of 0 means a booster is not yet opened; the first one found ends the check.
    /// </summary>
    private void onOpenNewBooster(GameEvent e)
    {

        Dictionary<string, BoosterUserData> boosters = Singleton<GameManager>.Instance.User.UserActviveBoosters;
        foreach (KeyValuePair<string, BoosterUserData> entry in boosters)
        {
            if (entry.Value.level == 0)
            {
                return;
            }
        }
        if (profile.achievements.IndexOf(Achievements.OpenAllBooster) < 0) {
            Singleton<GameManager>.Instance._GlobalEventDispatcher.removeEventListener(GameEvents.OPEN_NEW_BOOSTER, onOpenNewBooster);
            profile.achievements.Add(Achievements.OpenAllBooster);
            profileManager.saveCurrentProfile();
            map.popUpManager.ShowOnly("AchievmentsSmall", false, null, Achievements.OpenAllBooster.ToString());

        }
    }

    public void dispose()
    {
        Singleton<GameManager>.Instance._GlobalEventDispatcher.removeEventListener(GameEvents.OPEN_NEW_BOOSTER, onOpenNewBooster);
        Singleton<GameManager>.Instance._GlobalEventDispatcher.removeEventListener(GameEvents.OPEN_NEW_BOOSTER, onUpgradeAllBooster);
        Singleton<GameManager>.Instance._GlobalEventDispatcher.removeEventListener(GameEvents.CLICK_CLOSED_PYRAMID, onClickClosedPyramid);
    }
}
