using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds instances from named prefab lists; lookups match the prefab name exactly and return null
/// when nothing matches.
/// </summary>
public class FactoryPanel : MonoBehaviour
{
	public const string START_LEVEL_PANEL = "StartLevelPanel";

	public const string LEVEL_GOALS = "LevelGoals";

	public const string WIN_LEVEL = "WinLevel";

	public const string LEVEL_FAILED = "LevelFailed";

	public const string OUT_OF_MOVES = "PanelOutOfMoves";

	public const string MAIL_BOX = "MailBox";

	public const string FRIENDS_PANEL = "FriendPanel";

	public const string NO_MORE_LIVES = "NoMoreLives";

	public const string BANK = "Bank";

	public const string SHOP = "ShopPanel";

	public const string DETAILED_INFO = "DatailedItemInfoPanel";

	public const string BOOSTER_BUY = "BoosterBuy";

	public const string BOOSTER_GET = "BoosterGet";

	public const string BOOSTER_UNLOCKED = "BoosterUnlocked";

	public const string DAILY_BONUS_CUMMULATIVE = "DailyBonusCummulitive";

	public const string EXIT_GAME = "ExitGamePanel";

	public const string OUT_OF_MOVES_ALARM_CLOCK = "PanelOutOfMovesAlarmClock";

	public const string DAILY_BONUS_WHEEL = "DailyBonusWheel";

	public const string LOADING = "Loading";

	public const string CHEAT_PANEL = "CheatPanel";

	public const string MESSAGEBOX = "PanelMessageBox";

	public const string SCENE_MAP = "Map";

	public const string INGAME_MENU = "InGameMenu";

	public const string TIPS = "Tips";

	public const string OPTIONS = "Options";

	public const string OPTIONS_IN_GAME = "OptionsInGame";

	public const string HIGHSCORE = "Achievments";

	/// <summary>
	/// Same name as EXIT_GAME, so both open the same prefab.
	/// </summary>
	public const string Exit = "ExitGamePanel";

	public const string AchievmentsSmall = "AchievmentsSmall";

	public const string PANEL_PROFILES = "PanelProfiles";

	public const string PANEL_CREATE_PROFILE = "PanelCreateProfile";

	public const string GAME_MODE = "GameMode";

	public const string PANEL_CONFIRMATION = "PanelConfirmation";

	public const string TEST_WINDOW = "TestWindow";

	public List<GameObject> prefabAnimation;

	public List<GameObject> goods;

	public List<GameObject> objects;

	public List<GameObject> prefabs;

	public List<GameObject> prefabSpineAnimation;

	public List<GameObject> mapObjects;

	public T create<T>(string p, Transform parent, params object[] prms)
	{
		GameObject p2 = create(p, parent, prms);
		return p2.GetComponent<T>();
	}

	/// <summary>
	/// Unlike the other builders, the clone keeps the default "(Clone)" name suffix.
	/// </summary>
	public GameObject create(string Popup, Transform parent, params object[] prms)
	{
		GameObject gameObject = prefabs.Find((GameObject x) => x.gameObject.name == Popup);
		if (gameObject != null)
		{
			GameObject gameObject2 = Object.Instantiate(gameObject);
			gameObject2.transform.SetParent(parent, worldPositionStays: false);
			// Last sibling draws on top of earlier siblings in UI order.
			gameObject2.transform.SetAsLastSibling();
			return gameObject2;
		}
		return null;
	}

	public T CreateAnimation<T>(string p, Transform parent, Vector3 pos)
	{
		GameObject gameObject = CreateAnimation(p, parent, pos);
		if (gameObject != null)
		{
			return gameObject.GetComponent<T>();
		}
		return default(T);
	}

	public GameObject CreateAnimation(string name, Transform parent, Vector3 pos)
	{
		GameObject gameObject = prefabAnimation.Find((GameObject x) => x.gameObject.name == name);
		if (gameObject != null)
		{
			GameObject gameObject2 = Object.Instantiate(gameObject);
			// A null parent leaves the instance at scene root, where pos acts as a world position.
			if ((bool)parent)
			{
				GameObjectUtil.SetupParent(gameObject2, parent);
			}
			gameObject2.transform.localPosition = pos;
			gameObject2.transform.SetAsLastSibling();
			return gameObject2;
		}
		return null;
	}

	public GameObject CreateSpine(string name, Transform parent = null)
	{
		GameObject gameObject = prefabSpineAnimation.Find((GameObject x) => x.gameObject.name == name);
		if (gameObject != null)
		{
			GameObject gameObject2 = Object.Instantiate(gameObject);
			if (parent != null)
			{
				gameObject2.transform.SetParent(parent, worldPositionStays: false);
			}
			gameObject2.transform.SetAsLastSibling();
			return gameObject2;
		}
		return null;
	}

	public GameObject CreateGoods(string name, Transform parent = null)
	{
		GameObject gameObject = goods.Find((GameObject x) => x.gameObject.name == name);
		if (gameObject != null)
		{
			GameObject gameObject2 = Object.Instantiate(gameObject);
			// The name is copied so later name lookups find the instance without the "(Clone)"
			// suffix.
			gameObject2.name = gameObject.name;
			if (parent != null)
			{
				GameObjectUtil.SetupParent(gameObject2, parent);
			}
			gameObject2.transform.SetAsLastSibling();
			return gameObject2;
		}
		return null;
	}

	public GameObject MapObject(string name, Transform parent = null)
	{
		GameObject gameObject = mapObjects.Find((GameObject x) => x.gameObject.name == name);
		if (gameObject != null)
		{
			GameObject gameObject2 = Object.Instantiate(gameObject);
			gameObject2.name = gameObject.name;
			if (parent != null)
			{
				gameObject2.transform.SetParent(parent, worldPositionStays: false);
			}
			gameObject2.transform.SetAsLastSibling();
			return gameObject2;
		}
		return null;
	}

	/// <summary>
	/// Index lookup; only the upper bound is checked, so a negative index throws.
	/// </summary>
	public GameObject CreateGoods(int name, Transform parent = null)
	{
		if (name >= goods.Count)
		{
			return null;
		}
		GameObject gameObject = goods[name];
		if (gameObject != null)
		{
			GameObject gameObject2 = Object.Instantiate(gameObject);
			gameObject2.name = gameObject.name;
			if (parent != null)
			{
				GameObjectUtil.SetupParent(gameObject2, parent);
			}
			gameObject2.transform.SetAsLastSibling();
			return gameObject2;
		}
		return null;
	}

	public GameObject CreateObject(string name, Transform parent = null)
	{
		GameObject gameObject = objects.Find((GameObject x) => x.gameObject.name == name);
		if (gameObject != null)
		{
			GameObject gameObject2 = Object.Instantiate(gameObject);
			gameObject2.name = gameObject.name;
			if (parent != null)
			{
				GameObjectUtil.SetupParent(gameObject2, parent);
			}
			gameObject2.transform.SetAsLastSibling();
			return gameObject2;
		}
		return null;
	}
}
