/*
 * Dialog for creating a player profile. createProfile trims the typed name and rejects it with a
 * message box if it is empty, longer than MAX_LENGTH_NAME, or already taken; otherwise it adds the
 * profile and closes. Cancel closes only when profiles exist. With none, it opens the exit-game
 * panel instead and leaves this dialog open.
 */
using UnityEngine;
using UnityEngine.UI;
using Adic;
using System;

public class PanelCreateProfile : BaseWindow {
	/// <summary>
	/// Upper bound on the trimmed name length, inclusive: 35 characters pass, 36 are rejected.
	/// </summary>
	public const int MAX_LENGTH_NAME = 35;

    [Inject]
    private PopUpManager popUpManager;

    public TMPro.TMP_InputField inputField;

    public TMPro.TMP_Text ButtonOkText;
    public TMPro.TMP_Text ButtonCancelText;
    public Text HeaderText;
    public TMPro.TMP_Text InputText;

    public override void Awake()
    {
        MonoInjectionExtension.Inject(this);
        base.Awake();
    }

	public override void init(object[] prms)
	{
		base.init(prms);
		LocalizationManager localization = Singleton<GameManager>.Instance.localization;
		ButtonOkText.text = localization.getText("Yes");
		ButtonCancelText.text = localization.getText("No");
		HeaderText.text = localization.getText("CreateProfile");
		InputText.text = localization.getText("ProfileInputText");
	}

    public void createProfile()
    {
        // Trimming first means a name of only spaces counts as empty. Leading and trailing spaces
        // don't count toward the length or the duplicate check.
        string text = inputField.text.Trim();
        if(string.IsNullOrEmpty(text))
        {
            // Each failed check shows its message and returns, leaving the dialog open so the user
            // can edit the name.
            popUpManager.ShowOnly("PanelMessageBox", false, null, Singleton<GameManager>.Instance.localization.getText("ProfileNotEmpty"));
            return;
        }
		if(text.Length > MAX_LENGTH_NAME)
		{
            popUpManager.ShowOnly("PanelMessageBox", false, null, Singleton<GameManager>.Instance.localization.getText("ProfileNameLength"));
            return;
		}
        ProfileManager profileManager = Singleton<GameManager>.Instance.profileManager;
        if(profileManager.exist(text))
        {
            popUpManager.ShowOnly("PanelMessageBox", false, null, Singleton<GameManager>.Instance.localization.getText("ProfileExist"));
            return;
        }

        profileManager.addNewProfile(text);
        OnDeactivated(false);
    }

    public void onCancel()
    {
        // With no profile stored, the dialog is not closed; exiting the game is offered instead.
        if(Singleton<GameManager>.Instance.profileManager.empty())
        {
            popUpManager.ShowOnly("ExitGamePanel", false);
        }
        else
        {
            OnDeactivated(false);
        }
    }
}
