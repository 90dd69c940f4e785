/*
 * Debug panel that overwrites the user's save. init shows the current level and balance, and each
 * change method parses its input field, writes the value into the user data and closes the panel.
 */
using Adic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class CheatPanel : BaseWindow
{
	[Inject]
	private PopUpManager popUpManager;

	public TMP_InputField epsisode;

	public TMP_InputField UserBalance;

	public TMP_InputField levelNumber;

	public override void Awake()
	{
		this.Inject();
		base.Awake();
	}

	public override void init(params object[] prms)
	{
		base.init(prms);
		levelNumber.text = Singleton<GameManager>.Instance.User.CurrentLevel.ToString();
		UserBalance.text = Singleton<GameManager>.Instance.User.UserBalance.ToString();
	}

	public void changeLevelNumber()
	{
		// int.Parse throws on empty or non-numeric text, so in that case nothing changes and the
		// panel stays open.
		int level = int.Parse(levelNumber.text);
		Singleton<GameManager>.Instance.User.CurrentLevel = level;
		// Episodes hold 21 levels, and a multiple of 21 is the last level of its episode. For
		// example, level 42 is in episode 2 and level 43 in episode 3.
		int episode = level / 21 + 1;
		if (level % 21 == 0)
		{
			episode = level / 21;
		}
		Singleton<GameManager>.Instance.User.saveEpisode.Clear();
		// Each earlier episode is rebuilt with its boss and bonus flags set and all 21 of its
		// levels passed. For i = 2 that covers levels 22 to 42.
		for (int i = 1; i < episode; i++)
		{
			Singleton<GameManager>.Instance.User.createNewSaveEpisode(i);
			DataSaveEpisode saveEpisode = Singleton<GameManager>.Instance.User.getSaveEpisode(i);
			saveEpisode.isBossOpen = true;
			saveEpisode.BonusLevelPassed = true;
			int firstLevel = 1 + (i - 1) * 21;
			int endLevel = 1 + (i - 1) * 21 + 21;
			for (int j = firstLevel; j < endLevel; j++)
			{
				DataSaveLevel saveLevel = Singleton<GameManager>.Instance.User.getSaveLevel(i, j);
				saveLevel.type = DataSaveLevel.PASSED;
			}
		}
		Singleton<GameManager>.Instance.User.createNewSaveEpisode(episode);
		DataSaveEpisode levelEpisode = Singleton<GameManager>.Instance.User.getSaveEpisode(episode);
		// Levels of the target episode up to the chosen one are marked passed, and reaching a
		// multiple of 21 or 10 sets the boss or bonus flag. The chosen level is then set back to
		// OPEN, so play continues from it.
		for (int k = 1 + (episode - 1) * 21; k <= level; k++)
		{
			if (k % 21 == 0)
			{
				levelEpisode.isBossOpen = true;
			}
			if (k % 10 == 0)
			{
				levelEpisode.BonusLevelPassed = true;
			}
			DataSaveLevel passedLevel = Singleton<GameManager>.Instance.User.getSaveLevel(episode, k);
			passedLevel.type = DataSaveLevel.PASSED;
		}
		levelEpisode.selectedLevel = level;
		DataSaveLevel openLevel = Singleton<GameManager>.Instance.User.getSaveLevel(episode, level);
		openLevel.type = DataSaveLevel.OPEN;
		OnDeactivated();
	}

	public void changeUserEpisode()
	{
		Singleton<GameManager>.Instance.User.createNewSaveEpisode(int.Parse(epsisode.text));
		OnDeactivated();
	}

	public void changeUserBalance()
	{
		Singleton<GameManager>.Instance.User.UserBalance = int.Parse(UserBalance.text);
		OnDeactivated();
	}

	public void openTestWindow()
	{
		popUpManager.show("TestWindow");
	}

	public void changeExpPanda()
	{
	}
}
