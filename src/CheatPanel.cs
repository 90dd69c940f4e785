using Adic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class CheatPanel : BaseWindow
{
	[Inject]
	private PopUpManager popupManager;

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

	/// <summary>
	/// Marks every level before the typed one as passed, 21 levels per episode; the typed level is
	/// left open.
	/// </summary>
	public void changeLevelNumber()
	{
		// int.Parse throws on non-numeric input.
		int num = int.Parse(levelNumber.text);
		Singleton<GameManager>.Instance.User.CurrentLevel = int.Parse(levelNumber.text);
		// Episode number from level; e.g. level 42 is in episode 2, level 43 in episode 3.
		int num2 = num / 21 + 1;
		if (num % 21 == 0)
		{
			num2 = num / 21;
		}
		Singleton<GameManager>.Instance.User.saveEpisode.Clear();
		for (int i = 1; i < num2; i++)
		{
			Singleton<GameManager>.Instance.User.createNewSaveEpisode(i);
			DataSaveEpisode saveEpisode = Singleton<GameManager>.Instance.User.getSaveEpisode(i);
			saveEpisode.isBossOpen = true;
			saveEpisode.BonusLevelPassed = true;
			int num3 = 1 + (i - 1) * 21;
			int num4 = 1 + (i - 1) * 21 + 21;
			// Covers the 21 levels of episode i; e.g. episode 2 is levels 22 to 42.
			for (int j = num3; j < num4; j++)
			{
				DataSaveLevel saveLevel = Singleton<GameManager>.Instance.User.getSaveLevel(i, j);
				saveLevel.type = "passed";
			}
		}
		Singleton<GameManager>.Instance.User.createNewSaveEpisode(num2);
		DataSaveEpisode saveEpisode2 = Singleton<GameManager>.Instance.User.getSaveEpisode(num2);
		for (int k = 1 + (num2 - 1) * 21; k <= num; k++)
		{
			if (k % 21 == 0)
			{
				saveEpisode2.isBossOpen = true;
			}
			// Bonus flag is set only if the range reaches a level whose number is divisible by 10.
			if (k % 10 == 0)
			{
				saveEpisode2.BonusLevelPassed = true;
			}
			DataSaveLevel saveLevel2 = Singleton<GameManager>.Instance.User.getSaveLevel(num2, k);
			saveLevel2.type = "passed";
		}
		saveEpisode2.selectedLevel = num;
		DataSaveLevel saveLevel3 = Singleton<GameManager>.Instance.User.getSaveLevel(num2, num);
		saveLevel3.type = "open";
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
		popupManager.show("TestWindow");
	}

	public void changeExpPanda()
	{
	}
}
