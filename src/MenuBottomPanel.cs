/*
 * Drives the main menu: it localizes the button labels and logo, slides the buttons in, and sends
 * clicks to popups or scene loads. Awake injects services and, if nothing has initialized the
 * GameManager singleton yet, initializes it with a default level. Start subscribes to
 * profile-change and profile-load-failure events on the global dispatcher, and OnDestroy removes
 * both. Start also chooses between prompting for a new profile and showing the current one.
 * StartMap uses the profile's game mode and new-user flag to choose between the mode popup, the
 * comics scene and the map.
 */
using Adic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MenuBottomPanel : MonoBehaviour {
    /// <summary>
    /// Filled by MonoInjectionExtension.Inject in Awake from the scene's context bindings, and null
    /// until then, as is spriteCollection below.
    /// </summary>
    [Inject]
    private PopUpManager popUpManager;

    [Inject]
    private SpriteAtlasCollection spriteCollection;

    public TMP_Text tipsButtonText;
    public TMP_Text highScoreButtonText;
    public TMP_Text startButtonText;
    public TMP_Text optionsButtonText;
    public TMP_Text exitButtonText;
    public TMP_Text changePlayerText;
    public TMP_Text CurrenrProfileName;

    public GameObject StartButton;
    public GameObject ExitButton;
    public GameObject TipstButton;
    public GameObject StatisticstButton;
    public GameObject OptionstButton;

    public Image Logo;
    public Image BackLogo;

    /// <summary>
    /// Set by StartMap so that repeated start clicks are ignored.
    /// </summary>
    private bool isPressButton = false;

    /// <summary>
    /// Injection comes first so the injected fields are set before Start uses them.
    /// </summary>
    private void Awake() {
        MonoInjectionExtension.Inject(this);
        GameManager gameManager = Singleton<GameManager>.Instance;

        // Defaults apply only while the GameManager is not yet initialized: level type, episode 1,
        // level 2, then init. Coming back to the menu with an initialized manager leaves its state
        // untouched.
        if (Singleton<GameManager>.Instance.isInit == false) {
            gameManager.type = GameManager.LEVEL_TYPE;
            gameManager.gameCache.episode = 1;
            gameManager.gameCache.level = 2;

            Singleton<GameManager>.Instance.init();
        }
    }

    private void Start() {
        Singleton<GameManager>.Instance._GlobalEventDispatcher.addEventListener(GameEvents.CHANGE_CURRENT_PROFILE, onChangeCurrentProfile);

        Singleton<GameManager>.Instance._GlobalEventDispatcher.addEventListener(GameEvents.PROFILE_LOAD_FAIL, onProfileLoadFailed);

        Singleton<GameManager>.Instance._soundManager.playMusic(SoundManager.MUSIC_MAP);
        // The "LogoUI" atlas is registered with its resource path before getSpriteLocalization and
        // getAtlas look up sprites in it.
        spriteCollection.checkAtlas("LogoUI", "Materials/LogoUI");
        LocalizationManager localization = Singleton<GameManager>.Instance.localization;
        // The logo sprite is picked for the current language, and SetNativeSize then sizes the
        // image to that sprite.
        Logo.sprite = spriteCollection.getSpriteLocalization("LogoUI", "Logo", localization.currentLanguage);
        Logo.SetNativeSize();
        BackLogo.sprite = spriteCollection.getAtlas("LogoUI").GetSprite("LogoBack");
        tipsButtonText.text = localization.getText("PleloaderTips");
        highScoreButtonText.text = localization.getText("PleloaderHighScore");
        startButtonText.text = localization.getText("PleloaderStart");
        optionsButtonText.text = localization.getText("PleloaderOptions");
        exitButtonText.text = localization.getText("PleloaderExit");
        changePlayerText.text = localization.getText("PleloaderChange");

        // With no profiles, defaults are initialized and the profile-creation popup opens.
        // Otherwise the change handler is called directly with null to show and init the current
        // profile, the same path a profile-change event takes.
        if (Singleton<GameManager>.Instance.profileManager.empty()) {
            Singleton<GameManager>.Instance.initDefault();
            popUpManager.show("PanelCreateProfile", false, null);
        }
        else
            onChangeCurrentProfile(null);

        AnimationPanel();
    }

    private void onProfileLoadFailed(GameEvent e) {
        // e.data() carries the name of the profile that failed to load, and that name prefixes the
        // localized "profile_corrupted" message.
        string profile = e.data().ToString();

        // If no profiles remain, the creation popup opens under the "UI" object. The message box
        // is shown in either case.
        if (Singleton<GameManager>.Instance.profileManager.empty()) {
            popUpManager.show("PanelCreateProfile", false, GameObject.Find("UI").transform);
        }
        popUpManager.ShowOnly("PanelMessageBox", false, null, profile + " " + Singleton<GameManager>.Instance.localization.getText("profile_corrupted"));
    }

    public void AnimationPanel() {
        // Each button is first pushed down, the start button by 275 units and the others by 200.
        // Its original local position is kept so the sequence can slide it back.
        Vector3 startPositionStartButton = StartButton.transform.localPosition;
        StartButton.transform.localPosition = new Vector3(startPositionStartButton.x, startPositionStartButton.y - 275, startPositionStartButton.z);

        Vector3 startPositionOptionstButton = OptionstButton.transform.localPosition;
        OptionstButton.transform.localPosition = new Vector3(startPositionOptionstButton.x, startPositionOptionstButton.y - 200, startPositionOptionstButton.z);

        Vector3 startPositionStatisticstButton = StatisticstButton.transform.localPosition;
        StatisticstButton.transform.localPosition = new Vector3(startPositionStatisticstButton.x, startPositionStatisticstButton.y - 200, startPositionStatisticstButton.z);

        Vector3 startPositionExitButton = ExitButton.transform.localPosition;
        ExitButton.transform.localPosition = new Vector3(startPositionExitButton.x, startPositionExitButton.y - 200, startPositionExitButton.z);

        Vector3 startPositionTipstButton = TipstButton.transform.localPosition;
        TipstButton.transform.localPosition = new Vector3(startPositionTipstButton.x, startPositionTipstButton.y - 200, startPositionTipstButton.z);

        Sequence seq = DOTween.Sequence();
        // All five tweens start together and run 1 s with an overshooting OutBack ease. Options
        // and exit add a 0.5 s delay, so they arrive about half a second later.
        seq.Append(StartButton.transform.DOLocalMoveY(startPositionStartButton.y, 1f).SetEase(Ease.OutBack));
        seq.Join(OptionstButton.transform.DOLocalMoveY(startPositionOptionstButton.y, 1f).SetEase(Ease.OutBack).SetDelay(0.5f));
        seq.Join(StatisticstButton.transform.DOLocalMoveY(startPositionStatisticstButton.y, 1f).SetEase(Ease.OutBack));
        seq.Join(ExitButton.transform.DOLocalMoveY(startPositionExitButton.y, 1f).SetEase(Ease.OutBack).SetDelay(0.5f));
        seq.Join(TipstButton.transform.DOLocalMoveY(startPositionTipstButton.y, 1f).SetEase(Ease.OutBack));
        seq.Play();
    }

    /// <summary>
    /// Shows the current profile's name and reruns initProfile. The event argument is not read,
    /// which lets Start call this with null.
    /// </summary>
    private void onChangeCurrentProfile(GameEvent e) {
        CurrenrProfileName.text = Singleton<GameManager>.Instance.profileManager.currentProfile.profile;
        Singleton<GameManager>.Instance.initProfile();
    }

    public void StartMap() {
        // One click only: once a scene or the mode window is on its way, later clicks stay
        // ignored until the scene is reloaded.
        if (isPressButton == false) {
            isPressButton = true;

            if (Singleton<GameManager>.Instance.profileManager.empty())
            {
                // With no profiles the flag is cleared at once, so after creating a profile the
                // player can click start again.
                isPressButton = false;
                popUpManager.show("PanelCreateProfile", false, null);
            } else {
                Singleton<GameManager>.Instance.initProfile();

                // NoviceSwap mode opens the game-mode popup instead of loading a scene.
                if (Singleton<GameManager>.Instance.profileManager.profile.UserModeGame == GameMode.NoviceSwap)
                    popUpManager.show("GameMode", false, null);
                else {
                    // A new user is sent to comic 0 once. The flag is cleared and the profile
                    // saved before loading, so later starts go to the map.
                    if (Singleton<GameManager>.Instance.User.newUser == true) {
                        Singleton<GameManager>.Instance.gameCache.comicsID = 0;
                        Singleton<GameManager>.Instance.User.newUser = false;
                        Singleton<GameManager>.Instance.profileManager.saveCurrentProfile();
                        popUpManager.LoadScene("Comics", true);
                    } else {
                        popUpManager.LoadScene("Map", true);
                    }
                }
            }
        }
    }

    /// <summary>
    /// These menu buttons open popups by name and have no click guard.
    /// </summary>
    public void Tips() {
        popUpManager.show("Tips", false);
    }

    public void Highscore() {
        popUpManager.show("Achievments", false);
    }

    public void Options() {
        popUpManager.show("Options", false);
    }

    public void ChangePlayer() {
        popUpManager.show("PanelProfiles", false);
    }

    public void Exit() {
        popUpManager.show("ExitGamePanel", false);
    }

    /// <summary>
    /// Removes the same two handlers Start added, so the global dispatcher keeps no references to
    /// this destroyed panel.
    /// </summary>
    public void OnDestroy() {
        Singleton<GameManager>.Instance._GlobalEventDispatcher.removeEventListener(GameEvents.CHANGE_CURRENT_PROFILE, onChangeCurrentProfile);

        Singleton<GameManager>.Instance._GlobalEventDispatcher.removeEventListener(GameEvents.PROFILE_LOAD_FAIL, onProfileLoadFailed);
    }
}
