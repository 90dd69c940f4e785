/*
 * One row in the profile list. init stores the profile and the owning panel and shows the profile
 * name. Pressing the row asks the panel to make that profile current, and Select toggles the row's
 * highlight.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ProfileSlot : MonoBehaviour, IPointerDownHandler {
    private ProfileData profile;
    public PanelProfiles panelProfiles;
    public GameObject selector;
    public TMPro.TMP_Text profileText;

    public void init(ProfileData _profile, PanelProfiles _panelProfiles) {
        this.profile = _profile;
        this.panelProfiles = _panelProfiles;

        profileText.text = profile.profile;
    }

    public void Select(bool selected) {
        selector.SetActive(selected);
    }

    public void OnPointerDown(PointerEventData eventData) {
        panelProfiles.changeCurrentProfile(profile);
    }
}
