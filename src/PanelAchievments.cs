/*
 * Awards window with two tabs. init builds one achievement slot per listed achievement, flags each
 * by whether the current profile already has it, and hides the statistics tab. Statistic slots are
 * created lazily on the first switch to the statistics tab, guarded by isInitStatistics. The two
 * click handlers toggle which tab's root is active.
 */
using UnityEngine;
using System.Collections.Generic;
using Adic;

public class PanelAchievments : BaseWindow {

    [Inject]
    private FactoryPanel factoryPanel;
    public GameObject statisticsGameObject;
    public GameObject AwardsGameObject;
    public GameObject StatisticSlotRoot;

    public UnityEngine.UI.Text HeaderStatistics;

    public TMPro.TMP_Text ButtonStatistics;
    public TMPro.TMP_Text ButtonMenu;
    public TMPro.TMP_Text ButtonAwards;

	/// <summary>
	/// Statistic keys, filled in init and handed one per slot to StaticticsSlot.init.
	/// </summary>
	public string[] staticsts;

	/// <summary>
	/// Set on the first statistics click, so later clicks only switch tabs and don't add duplicate
	/// slots.
	/// </summary>
	bool isInitStatistics = false;
	public Achievements[] achivments;
	/// <summary>
	/// Anchor objects for the achievement slots, matched by index to achivments. The list needs at
	/// least 13 entries, one per achievement listed in init.
	/// </summary>
	public List<GameObject> achivmentPoints;

    public override void Awake()
    {
        MonoInjectionExtension.Inject(this);
        base.Awake();
    }

	public override void init(object[] prms)
	{
		base.init(prms);
		
		staticsts = new string[]{"BestLevel", "MaxElements", "MaxCombo", "MaxBooster"};

		achivments = new Achievements[]{
										Achievements.ClickCloseDoor,
										Achievements.ClickLoadScreen,
										Achievements.CompleteAllLevels,
										Achievements.CompleteGameCasual,
										Achievements.CompleteGameExpert,
										Achievements.DestoryTokenCombo,
										Achievements.DestoryTokenTime,
										Achievements.DestroyTokenAllGame,
										Achievements.DontDestroyTime,
										Achievements.DontGet7Freska,
										Achievements.OpenAllBooster,
										Achievements.UnlockSarcofag,
										Achievements.UpgradeAllBooster
		};

		LocalizationManager localize = Singleton<GameManager>.Instance.localization;
        HeaderStatistics.text = localize.getText("StatisticTitle");
        ButtonMenu.text = localize.getText("AwardsMenu");
        ButtonAwards.text = localize.getText("AwardsTitle");
        ButtonStatistics.text = localize.getText("StatisticTitle");

		ProfileManager profileManager =  Singleton<GameManager>.Instance.profileManager;
		// Slot i is created under achivmentPoints[i], so fewer anchors than achievements throws
		// ArgumentOutOfRangeException.
		for (int i = 0; i < achivments.Length; i++)
		{
			AchivmentsSlot slot = factoryPanel.create<AchivmentsSlot>("AchievmentSlot", achivmentPoints[i].transform);
			// The second init argument is false when the profile's list contains the achievement
			// and true otherwise. With no profile manager, every slot gets true.
			if (profileManager != null && profileManager.profile.achievements.IndexOf(achivments[i]) >= 0)
			{
				slot.init(achivments[i], false);
            }
			else 
			{
				slot.init(achivments[i], true);
			}
		}

		// After init the awards tab is the visible one.
		statisticsGameObject.SetActive(false);
	}

	public void onClickAchivment()
	{
		AwardsGameObject.SetActive(true);
		statisticsGameObject.SetActive(false);
	}

	public void onClickStatistics()
	{
		if(!isInitStatistics)
		{
			isInitStatistics = true;
			// Статистику
			foreach (string statsName in staticsts) 
			{
				StaticticsSlot slot = factoryPanel.create<StaticticsSlot>("StaticticsSlot", StatisticSlotRoot.transform);
				// Slots the factory fails to create are skipped.
				if(slot != null)
				{
					slot.init(statsName);
				}
			}
		}

		AwardsGameObject.SetActive(false);
		statisticsGameObject.SetActive(true);
	}
}
