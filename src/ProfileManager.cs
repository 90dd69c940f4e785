/*
 * Keeps a list of profile entries and the current one, saved as a whole under "profiles.data"
 * through the GameManager's saver, while each profile's own data lives in "<name>.profile". load
 * restores the list or creates and saves an empty one. loadCurrentProfile then loads the current
 * profile's file after comparing its hash with the md5 stored in the entry. A mismatch deletes the
 * profile and dispatches PROFILE_LOAD_FAIL. saveCurrentProfile writes the profile, records its new
 * hash and saves the list, so the entry and the file agree.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

public class ProfileManager
{
	public const string PROFILE_TOKEN = "profiles.data";
	public const int PROFILE_COUNT = 5;

	public ProfileData currentProfile;

	public List<ProfileData> profiles;

	/// <summary>
	/// NonSerialized keeps the loaded profile out of serializers that honour the attribute, so it
	/// is stored in its own file and not in profiles.data.
	/// </summary>
	[NonSerialized]
	private Profile userProfile;
	
	public ProfileManager()
	{
	}

	public void init()
	{
		// Five is the starting capacity; Full checks the count, but addNewProfile itself does not.
		profiles = new List<ProfileData>(PROFILE_COUNT);
		currentProfile = null;
	}

	public void addNewProfile(String name)
	{
		ProfileData profile = new ProfileData(name);
		profiles.Add(profile);
		changeCurrentProfile(profile);
		GameManager.Instance._GlobalEventDispatcher.dispatchEventWith(GameEvents.CREATE_NEW_PROFILE);
	}

	public void changeCurrentProfile(ProfileData profile)
	{
		currentProfile = profile;
		save();
		GameManager.Instance._GlobalEventDispatcher.dispatchEventWith(GameEvents.CHANGE_CURRENT_PROFILE);
	}

	public void load()
	{

		if (GameManager.Instance.saver.Exists(PROFILE_TOKEN))
		{
			// The saver returns a separate instance, whose current entry and list are copied into
			// this one.
			var saved = GameManager.Instance.saver.Load(PROFILE_TOKEN, this, true) as ProfileManager;
			LoadData(saved);
		}
		else
		{
			init();
			save();
		}

	}

	private void LoadData(ProfileManager saved)
	{
		this.currentProfile = saved.currentProfile;
		this.profiles = saved.profiles;
	}

	public void save()
	{
		try
		{
			GameManager.Instance.saver.Save(PROFILE_TOKEN, this, true);
		}
		catch (Exception e)
		{
			Debug.Log(e.Message);
		}

	}

	public bool loadCurrentProfile()
	{
		// currentProfile must be set before this is called; the file name is its profile name plus
		// ".profile".
		if (GameManager.Instance.saver.Exists(currentProfile.profile + ".profile"))
		{
			
			string hash = GameManager.Instance.saver.GetHash(currentProfile.profile + ".profile");

			if(hash != currentProfile.md5)
			{
				string name = currentProfile.profile;
				DeleteProfile(currentProfile);
				GameManager.Instance._GlobalEventDispatcher.dispatchEventWith(GameEvents.PROFILE_LOAD_FAIL, false, name);
				return false;
			}
			userProfile = GameManager.Instance.saver.Load(currentProfile.profile + ".profile", new Profile(), false) as Profile;
			userProfile.init(currentProfile.profile);
		}
		else
        {
			// With no file yet, a fresh profile is created and saved at once, so its hash is
			// recorded in the entry.
			userProfile = new Profile();
			userProfile.init(currentProfile.profile);
			saveCurrentProfile();
        }
		return true;
	}

	public void saveCurrentProfile()
	{
		if(profile != null)
		{
			profile.save();
			// The hash is taken after profile.save, so the stored md5 is what loadCurrentProfile
			// will compare; save() then persists it.
			currentProfile.md5 = profile.getMd5Hash();
			save();
		}
	}
	
	public Profile profile 
	{
		get
		{
			return userProfile;
		}
	}
	
	public bool empty()
	{
		return currentProfile == null;
	}
	
	public void changeGameMode(GameMode gameMode)
	{
		profile.UserModeGame = gameMode;
	}

	public bool exist(String name)
	{
		foreach(var profile in profiles)
		{
			// Names are compared case-insensitively, so "Ra" and "RA" count as the same profile.
			if(profile.profile.ToLower() == name.ToLower())
				return true;
		}
		return false;
	}

	public bool Full()
	{
		return profiles.Count == PROFILE_COUNT;
	}

	public void DeleteProfile(ProfileData _currentProfile)
	{
		if(profiles.IndexOf(_currentProfile) >= 0)
		{
			profiles.Remove(_currentProfile);
			GameManager.Instance.saver.Delete(_currentProfile.profile + ".profile");
			if(profiles.Count > 0)
			{
				// The last remaining profile becomes current, which saves and dispatches
				// CHANGE_CURRENT_PROFILE; with none left current is null.
				changeCurrentProfile(profiles[profiles.Count -1]);
			}else
			{
				currentProfile = null;
			}
			save();
		}else
		{
			Debug.Log("Не найден профиль " + _currentProfile);
		}
			
	}

}
