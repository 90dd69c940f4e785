/// <summary>
/// The thirteen achievement kinds, valued 0 to 12 in declared order.
/// </summary>
public enum Achievements
{
	ClickCloseDoor,
	ClickLoadScreen,
	CompleteAllLevels,
	CompleteGameCasual,
	CompleteGameExpert,
	DestoryTokenCombo,
	DestoryTokenTime,
	DestroyTokenAllGame,
	DontDestroyTime,
	DontGet7Freska,
	OpenAllBooster,
	UnlockSarcofag,
	UpgradeAllBooster
}
