/*
 * Popup shown when a booster unlocks. init reads a BoosterUnlockedData from its first parameter,
 * fills the localized texts and builds the booster model under rootForBooster. GoToMap leaves for
 * the Map scene.
 */
using Adic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BoosterUnlocked : BaseWindow
{
	[Inject]
	public PopUpManager popUpManager;

	[Inject]
	public FactoryPanel factoryPanel;

	public Text HeaderText;

	public TMP_Text DescriptionText;

	public TMP_Text ButtonNextText;

	public TMP_Text ButtonGetText;

	public GameObject rootForBooster;

	public override void Awake()
	{
		this.Inject();
		base.Awake();
	}

	public override void init(params object[] prms)
	{
		base.init(prms);
		LocalizationManager localization = Singleton<GameManager>.Instance.localization;
		BoosterUnlockedData boosterUnlockedData = prms[0] as BoosterUnlockedData;
		HeaderText.text = localization.getText("WinLevelHeader");
		DescriptionText.text = localization.getText("BoosterUnlockDescription");
		ButtonNextText.text = localization.getText("WinLevelNext");
		ButtonGetText.text = localization.getText("Get");
		// Needs an object prefab with the data's name, because CreateObject returns null
		// otherwise. The model gets the data's level, is shrunk to 0.8 and is parented with its
		// local transform kept.
		BoosterModel model = factoryPanel.CreateObject(boosterUnlockedData.name).GetComponent<BoosterModel>();
		model.init(boosterUnlockedData.level);
		model.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
		model.transform.SetParent(rootForBooster.transform, false);
		// Set after base.init and before OnActivated plays it, so this window uses the unlock
		// sound instead of the default.
		soundOpenName = SoundManager.SOUND_BOOSTER_UNLOCK_WINDOW;
	}

	public void onClickExitButton()
	{
		if (!isPressButton)
		{
			isPressButton = true;
		}
	}

	public void GoToMap()
	{
		if (!isPressButton)
		{
			// The latch allows one scene load per opening, and the state is set to Map before the
			// load starts.
			isPressButton = true;
			Singleton<GameManager>.Instance.state = GameState.Map;
			popUpManager.LoadScene("Map");
		}
	}
}
