/*
 * Shows one level as a button whose look follows its saved state, tracks which ring point it
 * occupies, and starts its level when tapped on point id 0 while unlocked. GameRoomManager calls
 * init to apply OPEN, PASSED or CLOSED sprites from the episode atlas. It calls
 * setIdGamePointRoomOnStart as each ring step begins, then setIdGamePointRoomOnComplete and
 * setActiveButton when the step ends. After a win, opened and activated play the unlock effects.
 */
using System.Collections.Generic;
using Adic;
using Coffee.UIExtensions;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LevelButton : MonoBehaviour, IPointerDownHandler
{
    #region Injections

    [Inject] private PopUpManager popUpManager;
    [Inject] private FactoryPanel factory;
    [Inject] private SpriteAtlasCollection spriteCollection;

    #endregion

    /// <summary>
    /// Id of the ring point the button is on or heading to; id 0 is the front.
    /// </summary>
    private int _idGamePointRoom;

    public Image BackOpen;
    public Image BackClose;
    public Image Lock;
    public Image LevelNumberImage;
    public UIDissolve uIDissolveLock;
    public UIDissolve uIDissolveBack;
    public ButtonSound button;
    /// <summary>
    /// Blocks starting the level; a CLOSED init sets it, and activated or opened clears it.
    /// </summary>
    public bool lockStatus;
    public int LevelID;
    public ParticleSystem Dust;
    public ParticleSystem LeftEye;
    public ParticleSystem RightEye;
    public ParticleSystem Podsvetka;
    public ParticleSystem LockParticle;
    int episode;

    public void Awake()
    {
        this.Inject();
    }

    public void Start()
    {
    }

    public int IdGamePointRoom { get { return _idGamePointRoom; } }

    public List<GameObject> gems;
    public TMP_Text LevelNumvberText;
    public GameObject StarsGameObject;
    public Image Star1;
    public Image Star2;
    public Image Star3;

    private GameRoomManager gameRoomManager;

    public void init(DataSaveLevel level, string type, GameRoomManager _gameRoomManager)
    {
        // Lock, the closed overlay, gems and stars are hidden first, so each init starts from the
        // same base. The button stays inactive until setActiveButton runs on point 0.
        button.isActive = false;
        gameRoomManager = _gameRoomManager;
        LevelID = level.id;
        lockStatus = false;
        episode = Singleton<GameManager>.Instance.gameCache.episode;
        spriteCollection.checkAtlas("GameRoom" + episode, "Materials/GameRoom" + episode);
        Lock.gameObject.SetActive(false);
        BackClose.gameObject.SetActive(false);
        ShowGems(false);
        StarsGameObject.SetActive(false);

        if (Singleton<GameManager>.Instance.profileManager.profile.UserModeGame == GameMode.Expert)
        {
            StarsGameObject.SetActive(true);
            ShowStar(level.star);
        }

        // The number sprite is set only when the text field is assigned.
        if (LevelNumvberText != null)
        {
            LevelNumberImage.sprite = spriteCollection.getAtlas("GameRoom" + episode).GetSprite("LevelNumberSarc");
            LevelNumvberText.text = LevelID.ToString();
        }

        // OPEN and CLOSED share the same back sprite, and CLOSED only adds the lock and
        // lockStatus. A type matching none of the three leaves the sprite of BackOpen as it was.
        if (type == DataSaveLevel.OPEN)
        {
            BackOpen.sprite = spriteCollection.getAtlas("GameRoom" + episode).GetSprite("LevelButtonActive");
            BackOpen.SetNativeSize();
        }
        else if (type == DataSaveLevel.PASSED)
        {
            BackOpen.sprite = spriteCollection.getAtlas("GameRoom" + episode).GetSprite("LevelButtonOpen");
            LeftEye.Play();
            RightEye.Play();
            BackOpen.SetNativeSize();
            ShowGems(true);
        }
        else if (type == DataSaveLevel.CLOSED)
        {
            BackOpen.sprite = spriteCollection.getAtlas("GameRoom" + episode).GetSprite("LevelButtonActive");
            Lock.sprite = spriteCollection.getAtlas("GameRoom" + episode).GetSprite("LevelButtonLock");
            Lock.gameObject.SetActive(true);
            Lock.SetNativeSize();
            BackOpen.SetNativeSize();
            lockStatus = true;
        }
    }

    /// <summary>
    /// Fills stars from the left, so 2 gives open, open, closed; any other value than 1, 2 or 3,
    /// including 0, shows all three closed.
    /// </summary>
    private void ShowStar(int star)
    {
        if (star == 3)
        {
            Star1.sprite = spriteCollection.getAtlas("GameRoom" + episode).GetSprite("SacrOpenStar");
            Star2.sprite = spriteCollection.getAtlas("GameRoom" + episode).GetSprite("SacrOpenStar");
            Star3.sprite = spriteCollection.getAtlas("GameRoom" + episode).GetSprite("SacrOpenStar");
        }
        else if (star == 2)
        {
            Star1.sprite = spriteCollection.getAtlas("GameRoom" + episode).GetSprite("SacrOpenStar");
            Star2.sprite = spriteCollection.getAtlas("GameRoom" + episode).GetSprite("SacrOpenStar");
            Star3.sprite = spriteCollection.getAtlas("GameRoom" + episode).GetSprite("SarcClosedStar");
        }
        else if (star == 1)
        {
            Star1.sprite = spriteCollection.getAtlas("GameRoom" + episode).GetSprite("SacrOpenStar");
            Star2.sprite = spriteCollection.getAtlas("GameRoom" + episode).GetSprite("SarcClosedStar");
            Star3.sprite = spriteCollection.getAtlas("GameRoom" + episode).GetSprite("SarcClosedStar");
        }
        else
        {
            Star1.sprite = spriteCollection.getAtlas("GameRoom" + episode).GetSprite("SarcClosedStar");
            Star2.sprite = spriteCollection.getAtlas("GameRoom" + episode).GetSprite("SarcClosedStar");
            Star3.sprite = spriteCollection.getAtlas("GameRoom" + episode).GetSprite("SarcClosedStar");
        }
    }

    private void ShowGems(bool value)
    {
        foreach (var item in gems)
        {
            item.gameObject.SetActive(value);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // Ignored during any room motion or while locked; gameRoomManager is set only by init, so
        // taps need init first.
        if (!gameRoomManager.isMotion)
        {
            if (!lockStatus)
            {
                startLevel();
            }
        }
    }

    public void startLevel()
    {
        // Only the front button starts a level. It writes level, type and newLevel to the cache,
        // records itself as the selected level without saving the profile, and loads InGame.
        if (IdGamePointRoom == 0)
        {
            if (!lockStatus)
            {
                var cache = Singleton<GameManager>.Instance.gameCache;
                cache.level = LevelID;
                cache.newLevel = false;
                cache.type = BaseLevel.TYPE_STANDART;
                Singleton<GameManager>.Instance.state = GameState.Load;
                setSelectedLevel();
                popUpManager.LoadScene("InGame", true);
            }
        }
    }

    public void setIdGamePointRoomOnComplete()
    {
        // The glow plays only when a step ends on the front point; elsewhere
        // setIdGamePointRoomOnStart has already stopped it.
        if (_idGamePointRoom == 0)
        {
            if (Podsvetka != null)
            {
                Podsvetka.Play();
            }
        }
    }

    public void activated()
    {
        Singleton<GameManager>.Instance._soundManager.playSound(SoundManager.SOUND_SARGOFAG_OPEN);

        LockParticle.Play();
        // The lock dissolves over 1 s, but lockStatus clears at once, before the dissolve ends.
        DOTween.To(() => uIDissolveLock.location, x => uIDissolveLock.location = x, 1f, 1f);
        lockStatus = false;
    }

    public void opened()
    {
        // The closed overlay is shown with the active sprite over the open back and then dissolved
        // over 2 s, revealing the open look underneath; lockStatus clears immediately.
        Singleton<GameManager>.Instance._GlobalEventDispatcher.dispatchEventWith(GameEvents.OPEN_NEW_SARCOFAG, false, null);
        BackOpen.sprite =
            spriteCollection.getAtlas("GameRoom" + episode).GetSprite("LevelButtonOpen");
        BackOpen.SetNativeSize();
        BackOpen.gameObject.SetActive(true);
        BackClose.sprite =
            spriteCollection.getAtlas("GameRoom" + episode).GetSprite("LevelButtonActive");
        BackClose.SetNativeSize();
        BackClose.gameObject.SetActive(true);
        ShowGems(true);
        LeftEye.Play();
        RightEye.Play();
        DOTween.To(() => uIDissolveBack.location, x => uIDissolveBack.location = x, 1f, 2f);
        if (Podsvetka != null)
        {
            Podsvetka.Stop();
        }

        lockStatus = false;
    }

    public void stopDust()
    {
        Dust.Stop();
    }

    public void startDust()
    {
        Dust.Play();
        // Dust stops after 30% of a ring step, which is 0.75 s with the default 2.5 s.
        Invoke("stopDust", GameRoomManager.TIME_MOTION_SARCOFAG * 0.3f);
    }

    public void setActiveButton()
    {
        // Enables the button only on the front point; within this class, only init disables it
        // again.
        if (_idGamePointRoom == 0)
        {
            button.isActive = true;
        }
    }

    internal void setIdGamePointRoomOnStart(int id)
    {
        // Called when a step starts, so the id is the destination; the front button moves to last
        // sibling so it draws above the others.
        this._idGamePointRoom = id;
        if (_idGamePointRoom == 0)
        {
            transform.SetAsLastSibling();
        }
        else
        {
            if (Podsvetka != null)
            {
                Podsvetka.Stop();
            }
        }
    }

    public void setSelectedLevel()
    {
        var cache = Singleton<GameManager>.Instance.gameCache;
        DataSaveEpisode levelSave = Singleton<GameManager>.Instance.User.getSaveEpisode(cache.episode);
        levelSave.selectedLevel = LevelID;
    }

    /// <summary>
    /// Unlike the overload without a parameter, this one saves the profile right away.
    /// </summary>
    public void setSelectedLevel(int level)
    {
        var cache = Singleton<GameManager>.Instance.gameCache;
        DataSaveEpisode levelSave = Singleton<GameManager>.Instance.User.getSaveEpisode(cache.episode);
        levelSave.selectedLevel = level;
        Singleton<GameManager>.Instance.profileManager.saveCurrentProfile();
    }
}
