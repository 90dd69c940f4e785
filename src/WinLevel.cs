/*
 * Win window shown after a level. init fills the localized texts, the episode picture, the coin
 * reward and, in Expert mode, the number of stars to award. Once the opening animation ends, the
 * stars activate one after another. Next and Replay are guarded by isPressButton. They either set
 * the GameManager state or reset the board, then close the window; the follow-up scene is chosen
 * by assigning onHide before calling OnDeactivated.
 */
using System.Collections.Generic;
using Adic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class WinLevel : BaseWindow {
    [Inject]
    private SpriteAtlasCollection spriteAtlas;

    [Inject]
    private PopUpManager popUpManager;

    [Inject]
    private FactoryPanel factoryPanel;

    public Image WinImage;

    public TMP_Text nextButton;
    public TMP_Text replayButton;

    public Image star1;
    public Image star2;
    public Image star3;

    public List<PanelStar> stars;

    public int countStar = 0;
    public TMP_Text CoinText;
    public TMP_Text Coin;

    public Text HeaderText;

    public GameObject StarsGameObject;
    public GameObject RewardGameObject;

    /// <summary>
    /// Injection comes before base.Awake, so the injected services are set before the base window's
    /// own setup runs.
    /// </summary>
    public override void Awake() {
        MonoInjectionExtension.Inject(this);
        base.Awake();
    }

    public override void init(params object[] prms) {
        base.init(prms);

        // With no parameters nothing is filled in. Only a call that passes at least one argument
        // sets up the texts and images.
        if (prms.Length > 0) {
            GameCache gameCache = Singleton<GameManager>.Instance.gameCache;
            LocalizationManager localization = Singleton<GameManager>.Instance.localization;

            spriteAtlas.checkAtlas("UIWindow", "Materials/UIWindow");


            int currentEpisode = Singleton<GameManager>.Instance.gameCache.episode;

            Board gameBoard = prms[0] as Board;

            // Only Expert mode shows and counts stars. In other modes countStar keeps its current
            // value, which starts at 0.
            if (Singleton<GameManager>.Instance.profileManager.profile.UserModeGame == GameMode.Expert) {
                StarsGameObject.SetActive(true);
                countStar = gameCache.stars;
            } else {
                StarsGameObject.SetActive(false);
            }

            // The reward block appears only for a positive coin reward, so a reward of 0 hides it.
            if (gameCache.reward > 0) {
                RewardGameObject.SetActive(true);
                CoinText.text = localization.getText("WinLevelCoins");
                Coin.text = gameCache.reward.ToString();
            } else {
                RewardGameObject.SetActive(false);
            }
            HeaderText.text = localization.getText("WinLevelHeader");
            nextButton.text = localization.getText("WinLevelNext");
            replayButton.text = localization.getText("Replay");

            // The picture name is "WinPicture" plus the episode number; episode 3 gives
            // "WinPicture3".
            WinImage.sprite = spriteAtlas.getAtlas("UIWindow").GetSprite("WinPicture" + currentEpisode);
        }
    }

    protected override void OnAnimationInEnd() {
        base.OnAnimationInEnd();

        // Star i activates after 0.6 * i seconds, so three stars fire at 0, 0.6 and 1.2 s. stars
        // must hold at least countStar entries.
        for (int i = 0; i < countStar; i++) {
            DOVirtual.DelayedCall(0.6f * i, stars[i].activate);
        }
    }

    public override void Start() {
        soundOpenName = SoundManager.SOUND_WINDOW_OPEN_WIN_LEVEL;
        base.Start();

        // Called with no arguments, so the content-filling branch of init is skipped here.
        init();
        OnActivated();
    }

    public override void OnAnimationOutEnd() {
        base.OnAnimationOutEnd();
    }

    public void NextButtonClick() {
        if (isPressButton == false) {
            isPressButton = true;

            // Win is the default state; bonus levels replace it with WinBonus.
            Singleton<GameManager>.Instance.state = GameState.Win;

            if (Singleton<GameManager>.Instance.gameCache.type == BaseLevel.TYPE_BONUS)
                Singleton<GameManager>.Instance.state = GameState.WinBonus;

            // A boss level sets comicsID to the current episode and loads the comics scene on
            // hide. Other levels load the game room.
            if (Singleton<GameManager>.Instance.gameCache.type == BaseLevel.TYPE_BOSS) {
                onHide = LoadComics;
                Singleton<GameManager>.Instance.gameCache.comicsID = Singleton<GameManager>.Instance.gameCache.episode;
            } else {
                onHide = LoadSceneGameRoom;
            }

            OnDeactivated();
        }
    }

    public void LoadComics() {
        popUpManager.LoadScene("Comics", true);
    }

    /// <summary>
    /// GoToMap and GoToGameRoom do not check isPressButton.
    /// </summary>
    public void GoToMap() {
        onHide = LoadSceneMap;
        OnDeactivated();
    }

    public void GoToGameRoom() {
        onHide = LoadSceneGameRoom;
        OnDeactivated();
    }

    public void Replay() {
        if (isPressButton == false) {
            isPressButton = true;

            // Replay resets the cache and the board in place and closes the window without loading
            // a scene.
            Singleton<GameManager>.Instance.gameCache.resetReplay();

            Board board = Singleton<GameManager>.Instance.board;

            board.resetBoard();
            board.onAddedToStage();

            OnDeactivated();
        }
    }

    public void LoadSceneMap() {
        popUpManager.LoadScene("Map", true);
    }

    public void LoadSceneGameRoom() {
        popUpManager.LoadScene("GameRoom", true);
    }
}
