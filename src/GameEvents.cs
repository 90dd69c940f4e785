/// <summary>
/// Holds the type strings for game events, one static string per event, grouped by the part of the
/// game that raises it. GameEvent keeps such a string as its type, so code that checks an event
/// compares against these values. The fields are static but neither const nor readonly, so any code
/// can reassign one at runtime and every later reader sees the new value.
/// </summary>
public class GameEvents
{
    // GameProfileInterface events
    public static string CHANGE_USER_SOFT_BALANCE = "ChangeUserSoftBalance";
    public static string CHANGE_USER_BALANCE = "ChangeUserBalance";
    public static string CHANGE_USER_LIFES = "ChangeUserLifes";

    // GameController events
    public static string WIN_LEVEL = "WinLevel";
    public static string CLOSE_PANEL = "ClosePanel";
    public static string SHOW_PANEL = "ShowPanel";
    public static string FAIL_GAME = "FailGame";
    public static string BOARD_INIT = "BoardInit";
    public static string BOARD_CLOSE = "BoardClose";

    // GameLift events
    public static string LIFE_TIME_COMPLETE = "LifeTimerComplete";

    // TrueSkyScene events
    public static string CHECKED = "checked";

    // InBoxScreen events
    public static string INBOX_COUNT_UPDATE = "InBoxCountUpdate";

    // BoosterController events
    public static string SELECTED_BOOSTER = "SelectedBooster";
    /// <summary>
    /// The value is not spelled the same as the field name, so anything that matches on the raw
    /// string must use the value shown here.
    /// </summary>
    public static string BOOSTER_USED_COMPLETE = "BoosterUserComplete";
    public static string BOOSTER_BUY = "BoosterBuy";
    public static string BOOSTER_USED = "BoosterUsed";
    public static string BOOSTER_USED_PRELEVEL = "BoosterUsedPreLevel";

    // Save Local GameData event
    public static string SAVE_USER_DATA = "SaveUserData";

    // Tutor 
    public static string TUTOR_FINISH = "TutorFinish";

    // Shuffle event
    public static string SHUFFLE_FAIL = "shuffleFail";
    public static string SHUFFLE_COMPLETE = "shuffleComplete";

    //MenuScreen
    public static string SOUND_SWITCH = "SoundSwitch";
    /// <summary>
    /// The value leaves out the second t of the field name, so a literal typed from the field name
    /// would not equal it.
    /// </summary>
    public static string MUSIC_SWITCH = "MusicSwich";
    // piglets events
    public static string PRICE_POINT_LOAD = "PricePointLoad";

    // Fair feature
    public static string WIN_LEVEL_FAIR = "WinLevelFair";
    public static string CLOSE_FAIR = "CloseFair";
    public static string TIMER_FAIR_TICK = "FairTimerTick";
    /// <summary>
    /// The value starts with Fair although the field name does not.
    /// </summary>
    public static string TIMER_LIVE_TICK = "FairLiveTick";
    //DailyBonus / LuckySpin event
    public static string SPIN_DAILY_BONUS_WHEEL = "DailyBonusWheel";
    public static string PASSED_LEVEL = "PassedLevel";
    public static string COMPLETE = "Complete";

    //Juggler event
    public static string REMOVE_FROM_JUGGLER = "removeFromJuggler";
    /// <summary>
    /// Unlike most values here, this one is written in upper case, the same as its field name.
    /// </summary>
    public static string ENTER_FRAME = "ENTER_FRAME";

    // Cassini
    public static string DRESS = "Dress";
    public static string CHANGE_CURRENT_PROFILE = "ChangeCurrentProfile";

    public static string CREATE_NEW_PROFILE = "CreateNewProfile";

    public static string CLICK_BOOSTER_BUTTON_MAP = "ClickBoosterButtonMap";
    public static string CLICK_BOOSTER_BUTTON_UPGRADE = "ClickBoosterButtonUpgrade";

    public static string CLICK_LOADING = "ClickLoading";
    public static string OPEN_NEW_SARCOFAG = "OpenNewSarcofag";

    public static string CLICK_CLOSED_PYRAMID = "ClickClosedPyramid";
    public static string OPEN_NEW_BOOSTER = "OpenNewBooster";
    public static string WIN_LEVEL_3STAR = "WinLevel3Star";
    /// <summary>
    /// The value says Casual rather than the field's wording, and comparisons see only the value.
    /// </summary>
    public static string WIN_LEVEL_NEW_LEVEL = "WinLevelCasual";

    public static string WIN_ALL_BONUS_LEVEL = "WinAllBonusLevel";

    public static string PROFILE_LOAD_FAIL = "ProfileLoadFail";
}
