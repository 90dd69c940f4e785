/*
 * Difficulty picker. init fills the localized headers and descriptions and preselects Relax, and
 * the set*Mode methods only move the checkmark. onOKClick applies the chosen mode, while
 * setCasual, setExpert and setRelax apply theirs at once. Each of these closes the window, and
 * OnHide, which runs after the close tween, loads Comics for a new user and Map otherwise.
 */
using Adic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GameModePanel : BaseWindow
{
	[Inject]
	private PopUpManager popUpManager;

	public Image CheckBoxRelaxMode;

	public Image CheckBoxCasualMode;

	public Image CheckBoxExpertMode;

	public Text gameModeHeader;

	public TMP_Text selectGameMode;

	public TMP_Text descriptionGameModeCasual;

	public TMP_Text descriptionGameModeRelax;

	public TMP_Text descriptionGameModeExpert;

	public TMP_Text CasualText;

	public TMP_Text RelaxText;

	public TMP_Text ExpertText;

	public TMP_Text buttonExpertText;

	public TMP_Text buttonCasualText;

	public TMP_Text buttonRelaxText;

	/// <summary>
	/// Holds the pending choice until onOKClick applies it. It starts at GameMode's default value.
	/// </summary>
	private GameMode gameMode;

	public override void Awake()
	{
		this.Inject();
		base.Awake();
	}

	public override void init(params object[] prms)
	{
		base.init(prms);
		LocalizationManager localization = Singleton<GameManager>.Instance.localization;
		gameModeHeader.text = localization.getText("DifficultyModeHeader");
		selectGameMode.text = localization.getText("DifficultyModeHeader2");
		descriptionGameModeCasual.text = localization.getText("DifficultyModeCasualDescription");
		descriptionGameModeRelax.text = localization.getText("DifficultyModeRelaxDescription");
		descriptionGameModeExpert.text = localization.getText("DifficultyModeExpertDescription");
		buttonExpertText.text = localization.getText("DifficultyModeExpertHeader");
		buttonCasualText.text = localization.getText("DifficultyModeCasualHeader");
		buttonRelaxText.text = localization.getText("DifficultyModeRelaxHeader");
		ExpertText.text = localization.getText("DifficultyModeExpertHeader");
		CasualText.text = localization.getText("DifficultyModeCasualHeader");
		RelaxText.text = localization.getText("DifficultyModeRelaxHeader");
		setRelaxMode();
	}

	public void setCasual()
	{
		changeGameMode(GameMode.Casual);
	}

	public void setExpert()
	{
		changeGameMode(GameMode.Expert);
	}

	public void setRelax()
	{
		changeGameMode(GameMode.Relax);
	}

	/// <summary>
	/// Applies the mode directly, without the isPressButton latch that onOKClick uses, and then
	/// starts the close.
	/// </summary>
	public void changeGameMode(GameMode gameMode)
	{
		Singleton<GameManager>.Instance.changeGameMode(gameMode);
		OnDeactivated();
	}

	public override void OnHide()
	{
		base.OnHide();
		// initProfile runs first. With no profiles or no current profile, no scene is loaded and
		// the panel just closes.
		Singleton<GameManager>.Instance.initProfile();
		if (Singleton<GameManager>.Instance.profileManager.empty() || Singleton<GameManager>.Instance.profileManager.profile == null)
		{
			return;
		}
		if (Singleton<GameManager>.Instance.User.newUser)
		{
			// comicsID is reset to 0 and newUser is cleared and saved before Comics loads, so a
			// later close of this panel goes to Map instead.
			Singleton<GameManager>.Instance.gameCache.comicsID = 0;
			Singleton<GameManager>.Instance.User.newUser = false;
			Singleton<GameManager>.Instance.profileManager.saveCurrentProfile();
			popUpManager.LoadScene("Comics");
		}
		else
		{
			popUpManager.LoadScene("Map");
		}
	}

	public void setRelaxMode()
	{
		// The guard skips the update when this mode is already selected, so only a real change
		// toggles the three checkmarks.
		if (gameMode != GameMode.Relax)
		{
			gameMode = GameMode.Relax;
			CheckBoxRelaxMode.gameObject.SetActive(true);
			CheckBoxCasualMode.gameObject.SetActive(false);
			CheckBoxExpertMode.gameObject.SetActive(false);
		}
	}

	public void setCasualMode()
	{
		if (gameMode != GameMode.Casual)
		{
			gameMode = GameMode.Casual;
			CheckBoxRelaxMode.gameObject.SetActive(false);
			CheckBoxCasualMode.gameObject.SetActive(true);
			CheckBoxExpertMode.gameObject.SetActive(false);
		}
	}

	public void setExpertMode()
	{
		if (gameMode != GameMode.Expert)
		{
			gameMode = GameMode.Expert;
			CheckBoxRelaxMode.gameObject.SetActive(false);
			CheckBoxCasualMode.gameObject.SetActive(false);
			CheckBoxExpertMode.gameObject.SetActive(true);
		}
	}

	public void onOKClick()
	{
		if (!isPressButton)
		{
			// The latch lets one OK press through after the open tween has unlocked the buttons.
			isPressButton = true;
			Singleton<GameManager>.Instance.changeGameMode(gameMode);
			OnDeactivated();
		}
	}
}
