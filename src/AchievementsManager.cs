/*
 * Counts progress toward two achievements from global game events and records completed ones in
 * the current profile. init reads the profile from the GameManager's profile manager, so it must
 * run after a profile has been loaded. It subscribes a handler only for an achievement that is not
 * yet in the profile's achievements list. Each handler keeps its tally in
 * profile.achievementsCount. The load-screen handler also completes its achievement at a fixed
 * count, while the sarcophagus count is only incremented here.
 */
using System;
using System.Collections.Generic;
using Adic;
using UnityEngine;

public class AchievementsManager
{
	public const int COUNT_DESTRUCTION_ONE_COMBO = 15;
	public const int COUNT_DESTRUCTION_TOKEN_ALL_GAME = 10000;
	public const int DONT_GET_FRESKA = 7;
	public const int TIME_DONT_DESTROY_TOKEN = 60000;
	public const int TIME_DESTROY_TOKEN = 60;
	public const int COUNT_DESTROY_TOKEN_TIME = 300;
	public const int COUNT_CLICK_LOADING = 10;
	public const int COUNT_CLICK_CLOSE_DOOR = 10;
	public const int COUNT_OPEN_SARCOFAG = 100;
	public const int COUNT_WIN_LEVEL_EXPERT = 100;
	public const int COUNT_WIN_LEVEL_CASUAL = 105;

	/// <summary>
	/// Achievements completed since this manager was created; it starts empty and is filled only by
	/// handlers, separately from the saved profile list.
	/// </summary>
	public List<Achievements> achievementsComplete;

	private Profile profile;
	private ProfileManager profileManager;

	public AchievementsManager()
	{
		achievementsComplete = new List<Achievements>();
	}

	public void init()
	{
		GameManager _gm = GameManager.Instance;
		profileManager = _gm.profileManager;
		profile = _gm.profileManager.profile;
		List<Achievements> achieves = _gm.profileManager.profile.achievements;
		// An IndexOf below zero means the achievement was not earned yet, so an earned one never
		// gets a listener again.
		if(achieves.IndexOf((Achievements.ClickLoadScreen)) < 0)
			_gm._GlobalEventDispatcher.addEventListener(GameEvents.CLICK_LOADING, onClickLoading);
		
		if(achieves.IndexOf((Achievements.UnlockSarcofag)) < 0)
			GameManager.Instance._GlobalEventDispatcher.addEventListener(GameEvents.WIN_LEVEL_NEW_LEVEL, onOpenNewSarcofag);
	}

	private void onOpenNewSarcofag(GameEvent e)
	{
		if(profile.achievementsCount.ContainsKey(Achievements.UnlockSarcofag))
			profile.achievementsCount[Achievements.UnlockSarcofag] ++;
		else
			profile.achievementsCount.Add(Achievements.UnlockSarcofag, 1);
	}

	private void onClickLoading(GameEvent e)
	{
		if(profile.achievementsCount.ContainsKey(Achievements.ClickLoadScreen))
			profile.achievementsCount[Achievements.ClickLoadScreen] ++;
		else
			profile.achievementsCount.Add(Achievements.ClickLoadScreen, 1);
		
		// Equality is enough because the listener is removed on this click. The first click stores
		// 1 and the tenth reaches 10, which completes the achievement, saves the profile and stops
		// further counting.
		if(profile.achievementsCount[Achievements.ClickLoadScreen] == COUNT_CLICK_LOADING)
		{
			GameManager.Instance._GlobalEventDispatcher.removeEventListener(GameEvents.CLICK_LOADING, onClickLoading);
			profile.achievements.Add(Achievements.ClickLoadScreen);
			profileManager.saveCurrentProfile();
			achievementsComplete.Add(Achievements.ClickLoadScreen);
		}
	}
	
}
