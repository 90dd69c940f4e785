/*
 * Instantiates prefabs by name from inspector-filled lists, with one list per kind: popups,
 * animations, Spine animations, goods, map objects and other objects. Each creator takes the first
 * prefab whose name matches, puts the copy last among its new parent's children, and returns null
 * when no name matches. EXIT_GAME and Exit hold the same string.
 */
using System.Collections.Generic;
using UnityEngine;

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

	public const string Exit = "ExitGamePanel";

	public const string AchievmentsSmall = "AchievmentsSmall";

	public const string PANEL_PROFILES = "PanelProfiles";

	public const string PANEL_CREATE_PROFILE = "PanelCreateProfile";

	public const string GAME_MODE = "GameMode";

	public const string PANEL_CONFIRMATION = "PanelConfirmation";

	public const string TEST_WINDOW = "TestWindow";

	/// <summary>
	/// Lookups compare GameObject names, so entries must be named exactly as callers ask for them.
	/// If names repeat, the earliest entry is used.
	/// </summary>
	public List<GameObject> prefabAnimation;

	public List<GameObject> goods;

	public List<GameObject> objects;

	public List<GameObject> prefabs;

	public List<GameObject> prefabSpineAnimation;

	public List<GameObject> mapObjects;

	/// <summary>
	/// The name must exist, because the result goes straight to GetComponent.
	/// CreateAnimation&lt;T&gt;, by contrast, returns default when nothing is found.
	/// </summary>
	public T create<T>(string name, Transform parent, params object[] prms)
	{
		GameObject instance = create(name, parent, prms);
		return instance.GetComponent<T>();
	}

	public GameObject create(string Popup, Transform parent, params object[] prms)
	{
		GameObject prefab = prefabs.Find(x => x.name == Popup);
		if (prefab != null)
		{
			GameObject instance = Object.Instantiate(prefab);
			// Passing false keeps the prefab's local position, rotation and scale instead of its
			// world placement. SetAsLastSibling then draws the copy above the other children in a
			// UI hierarchy.
			instance.transform.SetParent(parent, false);
			instance.transform.SetAsLastSibling();
			return instance;
		}
		return null;
	}

	public T CreateAnimation<T>(string name, Transform parent, Vector3 pos)
	{
		GameObject instance = CreateAnimation(name, parent, pos);
		if (instance != null)
		{
			return instance.GetComponent<T>();
		}
		return default(T);
	}

	public GameObject CreateAnimation(string name, Transform parent, Vector3 pos)
	{
		GameObject prefab = prefabAnimation.Find(x => x.name == name);
		if (prefab != null)
		{
			GameObject instance = Object.Instantiate(prefab);
			// Unity's object test also skips a destroyed parent. Without a parent, the copy stays
			// at the scene root with pos as its position.
			if (parent)
			{
				GameObjectUtil.SetupParent(instance, parent);
			}
			instance.transform.localPosition = pos;
			instance.transform.SetAsLastSibling();
			return instance;
		}
		return null;
	}

	public GameObject CreateSpine(string name, Transform parent = null)
	{
		GameObject prefab = prefabSpineAnimation.Find(x => x.name == name);
		if (prefab != null)
		{
			GameObject instance = Object.Instantiate(prefab);
			if (parent != null)
			{
				instance.transform.SetParent(parent, false);
			}
			instance.transform.SetAsLastSibling();
			return instance;
		}
		return null;
	}

	public GameObject CreateGoods(string name, Transform parent = null)
	{
		GameObject prefab = goods.Find(x => x.name == name);
		if (prefab != null)
		{
			GameObject instance = Object.Instantiate(prefab);
			// Renaming drops the "(Clone)" suffix Unity adds, so the copy's name equals its
			// prefab's name.
			instance.name = prefab.name;
			if (parent != null)
			{
				GameObjectUtil.SetupParent(instance, parent);
			}
			instance.transform.SetAsLastSibling();
			return instance;
		}
		return null;
	}

	public GameObject MapObject(string name, Transform parent = null)
	{
		GameObject prefab = mapObjects.Find(x => x.name == name);
		if (prefab != null)
		{
			GameObject instance = Object.Instantiate(prefab);
			instance.name = prefab.name;
			if (parent != null)
			{
				instance.transform.SetParent(parent, false);
			}
			instance.transform.SetAsLastSibling();
			return instance;
		}
		return null;
	}

	public GameObject CreateGoods(int name, Transform parent = null)
	{
		// Index form of CreateGoods: an index past the end or a null slot returns null, but a
		// negative index throws from the list indexer.
		if (name >= goods.Count)
		{
			return null;
		}
		GameObject prefab = goods[name];
		if (prefab != null)
		{
			GameObject instance = Object.Instantiate(prefab);
			instance.name = prefab.name;
			if (parent != null)
			{
				GameObjectUtil.SetupParent(instance, parent);
			}
			instance.transform.SetAsLastSibling();
			return instance;
		}
		return null;
	}

	public GameObject CreateObject(string name, Transform parent = null)
	{
		// Same pattern as CreateGoods, applied to the objects list. BoosterUnlocked uses it to
		// build booster models by name.
		GameObject prefab = objects.Find(x => x.name == name);
		if (prefab != null)
		{
			GameObject instance = Object.Instantiate(prefab);
			instance.name = prefab.name;
			if (parent != null)
			{
				GameObjectUtil.SetupParent(instance, parent);
			}
			instance.transform.SetAsLastSibling();
			return instance;
		}
		return null;
	}
}
