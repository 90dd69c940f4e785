/*
 * Drives one booster statue on the map. It reads the saved level for boosterName from the user's
 * active boosters, shows the matching sprite, pulses while the next upgrade is unlocked by the
 * player's current level, and performs paid upgrades. MapBoosterManager calls init and later calls
 * upgrade through SelectedBoosterButton, which onClick sets. The button writes to the manager's
 * text and bottom panel. An upgrade raises the saved level at once, but the level field and sprite
 * change only when FinalAnimationUpdate runs three seconds later, and upgradeBooster blocks repeat
 * upgrades in between.
 */
using Adic;
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class MapBoosterButton : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler
{
    [Inject]
    private SpriteAtlasCollection spriteCollection;
    public Image BackToolTip;
    public string boosterName;
    public int level;
    public Image back;
    /// <summary>
    /// Entries are found by upgradeLevel equal to the current level plus one. A missing entry gives
    /// null, which both check methods treat as locked or unaffordable.
    /// </summary>
    public List<DataUpgradeLevel> upgadeLevel;

    private MapBoosterManager mapBoosterManager;
    public List<Image> ScaffoldingBack;
    public ParticleSystem particleDust;
    private Transform _transform;
    /// <summary>
    /// The scale captured in Awake is the rest scale that the pulse grows from and that the shrink
    /// tweens return to.
    /// </summary>
    private Vector3 localScale;
    /// <summary>
    /// Only the looping pulse tween is stored, so it can be killed before a new one starts and on
    /// destroy; the shrink tweens are not kept.
    /// </summary>
    private Tween tween;
    public bool upgradeBooster = false;

    private void Awake()
    {
        this.Inject();
        _transform = this.transform;
        localScale = _transform.localScale;
    }
    public void init(MapBoosterManager _mapBoosterManager)
    {
        this.mapBoosterManager = _mapBoosterManager;

        // The scaffolding images stay hidden until an upgrade animation shows them.
        foreach (Image back in ScaffoldingBack)
        {
            back.gameObject.SetActive(false);
        }

        updateLevel();
        updateSprite();
        // The tooltip starts nearly transparent; at level 0, hover fades it to 0.7 and exit fades
        // it back to 0.01.
        GameObjectUtil.SetFade(BackToolTip, 0.01f);
        checkActivate();
    }
    private void checkActivate()
    {
        // This reads the saved level rather than the level field, so right after an upgrade it
        // already sees the new level before FinalAnimationUpdate refreshes the field.
        BoosterUserData saveBoosterData = Singleton<GameManager>.Instance.User.UserActviveBoosters[boosterName];

        DataUpgradeLevel dataUpgradeLevel = upgadeLevel.Find(x => x.upgradeLevel == saveBoosterData.level + 1);
        if (checkUnlockedLevel(dataUpgradeLevel))
        {
            if (tween != null) tween.Kill(false);
            // The scale grows by 0.15 on each axis over one second and yoyos forever; for example,
            // a rest scale of 1 pulses between 1 and 1.15.
            tween = DOTween.To
                                ( () => _transform.localScale,
                                    x => _transform.localScale = x,
                                    new Vector3(localScale.x + 0.15f, localScale.y + 0.15f, localScale.z + 0.15f)
                                , 1f).SetLoops(-1, LoopType.Yoyo);
        }
        else
        {
            if (tween != null) tween.Kill(false);
            // When the next level is not unlocked, any pulse is stopped and the scale eases back
            // to rest in 0.4 seconds.
            DOTween.To
                (() => _transform.localScale,
                    x => _transform.localScale = x,
                    new Vector3(localScale.x, localScale.y, localScale.z)
                , 0.4f);
        }
    }
    /// <summary>
    /// Stops the pulse and returns the button to rest scale, the same as the locked branch of
    /// checkActivate.
    /// </summary>
    public void offActivate()
    {
        if (tween != null) tween.Kill(false);
        DOTween.To
                (() => _transform.localScale,
                    x => _transform.localScale = x,
                    new Vector3(localScale.x, localScale.y, localScale.z)
                , 0.4f);
    }
    public void onClick()
    {
        // When unlocked, level 0 shows the restore button and higher levels show the update
        // button; when locked, the play button is shown. The text key is boosterName + "Locked" +
        // next level, so level 1 of booster "Gate" uses "GateLocked2".
        DataUpgradeLevel dataUpgradeLevel = upgadeLevel.Find(x => x.upgradeLevel == level + 1);
        Singleton<GameManager>.Instance._soundManager.playSound(SoundManager.SOUND_PYRAMID_STATUE_CLICK);

        if (checkUnlockedLevel(dataUpgradeLevel))
        {
            if (level == 0)
            {
                mapBoosterManager.mapBottomPanel.showButtonRestore();
            } else
            {
                mapBoosterManager.mapBottomPanel.showButtonUpdate();
            }
            mapBoosterManager.text(Singleton<GameManager>.Instance.localization.getText(boosterName + "Locked" + (level + 1)));
            // Only an unlocked click sets the selection. A locked click leaves any earlier
            // selection in place, and the manager's upgrade still acts on that earlier button.
            mapBoosterManager.SelectedBoosterButton = this;
        } else
        {
            mapBoosterManager.mapBottomPanel.showButtonPlay();
            mapBoosterManager.text(Singleton<GameManager>.Instance.localization.getText(boosterName + "Locked" + (level + 1)));
        }
    }
    private void updateLevel()
    {
        BoosterUserData saveBoosterData = Singleton<GameManager>.Instance.User.UserActviveBoosters[boosterName];
        this.level = saveBoosterData.level;
    }
    private void updateSprite()
    {
        // The sprite name joins "Map", boosterName, "Level" and the level, for example
        // "MapGateLevel2". The MapUI atlas is loaded by MapBoosterManager.init before it calls
        // init here.
        this.back.sprite = spriteCollection.getAtlas("MapUI").GetSprite("Map"+boosterName + "Level" + this.level);
        this.back.SetNativeSize();
    }
    public void upgrade()
    {
        // Level 3 is the cap: at 3 or above, upgrade does nothing.
        if (level < 3)
        {
            DataUpgradeLevel dataUpgradeLevel = upgadeLevel.Find(x => x.upgradeLevel == level + 1);
            // The checks run in order. A locked level returns silently, a short balance returns
            // with a message, and then a running upgrade returns silently.
            if (!checkUnlockedLevel(dataUpgradeLevel))
            {
                return;
            }
            if (!checkPrice(dataUpgradeLevel))
            {
                mapBoosterManager.text(Singleton<GameManager>.Instance.localization.getText("BoosterNoMoney"));
                return;
            }

            if (this.upgradeBooster)
            {
                return;
            } else
            {
                // This flag is cleared only in FinalAnimationUpdate.
                this.upgradeBooster = true;
            }

            BoosterUserData saveBoosterData = Singleton<GameManager>.Instance.User.UserActviveBoosters[boosterName];
            // The level increase, balance deduction, event and profile save happen only when the
            // saved data is non-null; the animation and message below run either way.
            if (saveBoosterData != null)
            {
                saveBoosterData.level = saveBoosterData.level + 1;
                Singleton<GameManager>.Instance.User.DiscardBalance(dataUpgradeLevel.price);
                Singleton<GameManager>.Instance._soundManager.playSound(SoundManager.SOUND_COIN_SPENT);
                Singleton<GameManager>.Instance._GlobalEventDispatcher.dispatchEventWith(GameEvents.OPEN_NEW_BOOSTER, false, null);
                Singleton<GameManager>.Instance.profileManager.saveCurrentProfile();
            }
            checkActivate();
            upgradeAnimation();
            // level still holds the old value because updateLevel runs later, so adding one shows
            // the new level; upgrading from 0 ends the text with 1.
            mapBoosterManager.text(Singleton<GameManager>.Instance.localization.getText("BoosterRestoreInformation") + " " + (level + 1));
        }
    }

    private void upgradeAnimation()
    {
        for (int i = 0; i < ScaffoldingBack.Count; i++)
        {
            // Alpha is zeroed before activation so CrossFadeAlpha fades each image in from
            // transparent over 0.5 seconds, ignoring time scale.
            ScaffoldingBack[i].canvasRenderer.SetAlpha(0.0f);
            ScaffoldingBack[i].gameObject.SetActive(true);
            ScaffoldingBack[i].CrossFadeAlpha(1.0f, 0.5f, true);
        }
        particleDust.gameObject.SetActive(true);
        particleDust.Play();

        Singleton<GameManager>.Instance._soundManager.playSound(SoundManager.SOUND_STATUE_UPGRADE);

        // Invoke finds FinalAnimationUpdate by its name string, so renaming that method stops this
        // call from reaching it.
        this.Invoke("FinalAnimationUpdate", 3.0f);
    }

    public void FinalAnimationUpdate()
    {
        // The level field and sprite are refreshed from the saved data only now, at the end of the
        // animation.
        updateLevel();
        updateSprite();
        particleDust.Stop();
        particleDust.gameObject.SetActive(false);
        for (int i = 0; i < ScaffoldingBack.Count; i++)
        {
            // The images fade out but stay active; init is what deactivates them.
            ScaffoldingBack[i].CrossFadeAlpha(0.0f, 0.5f, true);
        }

        this.upgradeBooster = false;
    }

    /// <summary>
    /// A null entry counts as unaffordable; otherwise the balance must be at least the price.
    /// </summary>
    private bool checkPrice(DataUpgradeLevel dataUpgradeLevel)
    {
        if (dataUpgradeLevel != null)
        {
            int userBalance = Singleton<GameManager>.Instance.User.UserBalance;
            if (userBalance >= dataUpgradeLevel.price)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// A level counts as unlocked when the player's CurrentLevel is at least unlockedLevel, and a
    /// null entry counts as locked.
    /// </summary>
    public bool checkUnlockedLevel(DataUpgradeLevel dataUpgradeLevel)
    {
        if (dataUpgradeLevel != null)
        {
            int currentLevel = Singleton<GameManager>.Instance.User.CurrentLevel;
            if (currentLevel >= dataUpgradeLevel.unlockedLevel)
            {
                return true;
            }
        }
        return false;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // onClick runs before the map click event is sent, so listeners such as TutorialMap see
        // the updated selection and panel.
        this.onClick();
        Singleton<GameManager>.Instance._GlobalEventDispatcher.dispatchEventWith(GameEvents.CLICK_BOOSTER_BUTTON_MAP, false, null);
    }
    public void OnPointerEnter(PointerEventData eventData)
    {
        // Нету этапа
        if (level == 0)
        {
            // Killing the tooltip's running fades first keeps an unfinished fade from fighting the
            // new one.
            DOTween.Kill(BackToolTip, false);
            BackToolTip.DOFade(0.7f, 0.1f);
            mapBoosterManager.text(Singleton<GameManager>.Instance.localization.getText(boosterName + "Locked" + (level+1)));
        }
    }
    public void OnPointerExit(PointerEventData eventData)
    {
        if (level == 0)
        {
            DOTween.Kill(BackToolTip, false);
            BackToolTip.DOFade(0.01f, 0.05f);
        }
    }

    private void OnDestroy()
    {
        // The looping pulse is killed so it stops writing to this destroyed transform.
        if (tween != null) tween.Kill(false);
    }
}
