/*
 * Profile picker. init creates one ProfileSlot per stored profile, highlights the current one, and
 * listens for CREATE_NEW_PROFILE, which rebuilds all slots from the profile manager.
 * CurrentProfile is only the pending choice made by clicking slots; OK applies it to the profile
 * manager. Deleting goes through a confirmation dialog, then rebuilds the list, and opens the
 * create-profile dialog if no profile remains. The event listener is removed in OnDestroy.
 */
using UnityEngine;
using UnityEngine.UI;
using Adic;
using System.Collections.Generic;

public class PanelProfiles : BaseWindow {


    [Inject]
    private PopUpManager popUpManager;
    [Inject]
    private FactoryPanel factoryPanel;
    public GameObject RootProfiles;
    public List<ProfileSlot> profileSlots;
    public TMPro.TMP_Text CreateText;
    public TMPro.TMP_Text OkText;
    public TMPro.TMP_Text DeleteText;
    /// <summary>
    /// Profile highlighted in the list. Slots change it through changeCurrentProfile, and only ok()
    /// commits it.
    /// </summary>
    public ProfileData CurrentProfile;

    public override void Awake()
    {
        MonoInjectionExtension.Inject(this);
        base.Awake();
    }

    public override void init(object[] prms)
    {
       	base.init(prms);

        LocalizationManager localize = Singleton<GameManager>.Instance.localization;
        CreateText.text = localize.getText("Create");
        OkText.text = localize.getText("OK");
        DeleteText.text = localize.getText("Delete");


       
        profileSlots = new List<ProfileSlot>();
        List<ProfileData> profiles = Singleton<GameManager>.Instance.profileManager.profiles;
        CurrentProfile = Singleton<GameManager>.Instance.profileManager.currentProfile;
        foreach (var data in profiles)
        {
            ProfileSlot slot = factoryPanel.create<ProfileSlot>("profileSlot", RootProfiles.transform);
            slot.init(data, this);
            profileSlots.Add(slot);
        }
        SelectedCurrentProfile();
        // Paired with the removal in OnDestroy.
        Singleton<GameManager>.Instance._GlobalEventDispatcher.addEventListener(GameEvents.CREATE_NEW_PROFILE, onCreateProfile);
    }

    /// <summary>
    /// Rebuilds the list: destroys every existing slot, rereads the profile list and the manager's
    /// current profile, then recreates the slots. The event argument is not used, which lets
    /// deleteProfile call this with null.
    /// </summary>
    void onCreateProfile(GameEvent e)
    {
       
        // Walking backwards keeps the remaining indices valid while entries are removed.
        for (int i = profileSlots.Count - 1; i >= 0; i--)
        {
            ProfileSlot removed = profileSlots[i];
            profileSlots.Remove(profileSlots[i]);
            Destroy(removed.gameObject);
        }

        List<ProfileData> profiles = Singleton<GameManager>.Instance.profileManager.profiles;
        CurrentProfile = Singleton<GameManager>.Instance.profileManager.currentProfile;
        foreach (var data in profiles)
        {
            ProfileSlot slot = factoryPanel.create<ProfileSlot>("profileSlot", RootProfiles.transform);
            slot.init(data, this);
            profileSlots.Add(slot);
        }
        SelectedCurrentProfile();
    }

    public void changeCurrentProfile(ProfileData profile)
    {
        CurrentProfile = profile;
        SelectedCurrentProfile();
    }

    void SelectedCurrentProfile()
    {
        foreach (var slot in profileSlots)
        {
            // Selection matches each slot's displayed text against the profile name, so it relies
            // on names being unique, as PanelCreateProfile enforces.
            slot.Select(slot.profileText.text == CurrentProfile.profile);
        }
    }

    public void create()
    {
        if(!isPressButton)
        {
            // When the manager reports it is full, a message box is shown instead of the create
            // dialog.
            if(Singleton<GameManager>.Instance.profileManager.Full())
            {
                popUpManager.ShowOnly("PanelMessageBox", false, null, Singleton<GameManager>.Instance.localization.getText("ProfileMaxCount"));
            }
            else
            {
                popUpManager.ShowOnly("PanelCreateProfile", false);
            }
        }
    }

    public void delete()
    {
        // Deleting needs a highlighted profile. The confirmation's OK action runs deleteProfile.
        if(!isPressButton && CurrentProfile != null)
        {
            
            PanelConfirmation confirmation =  popUpManager.ShowOnly("PanelConfirmation", false, null, Singleton<GameManager>.Instance.localization.getText("DeleteProfile")) as PanelConfirmation ;
			confirmation.onOKAction=deleteProfile;

        }
    }

    public void deleteProfile()
    {
        Singleton<GameManager>.Instance.profileManager.DeleteProfile(CurrentProfile);
        // After deletion the list is rebuilt, and the highlight falls back to the manager's
        // current profile.
        onCreateProfile(null);
        // When the last profile is gone, the create dialog opens so that a profile exists again.
        if(Singleton<GameManager>.Instance.profileManager.empty())
        {
            popUpManager.ShowOnly("PanelCreateProfile", false);
        }
    }

    public void ok()
    {
        if(!isPressButton)
        {
            isPressButton = true;
            // Commits the highlighted profile as the manager's current one before closing.
            Singleton<GameManager>.Instance.profileManager.changeCurrentProfile(CurrentProfile);
            OnDeactivated(false);
        }
    }

    public void OnDestroy()
    {
        Singleton<GameManager>.Instance._GlobalEventDispatcher.removeEventListener(GameEvents.CREATE_NEW_PROFILE,onCreateProfile);
    }

}
