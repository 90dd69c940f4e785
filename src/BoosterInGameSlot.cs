/*
 * Drives one booster button on the in-game booster panel: it fills the icon as gems of the
 * booster's color are collected, pulses once the target count is reached, and on click hands
 * itself to the owning BoosterPanel. The panel calls init once and then feeds counts through
 * UpdateCount. Activate starts the looping scale tween, ToggleSelectorFalse and reset stop it, and
 * boosterUsed runs the booster and clears the slot. Here isSelected marks a charged, clickable
 * slot, not the panel's chosen one.
 */
using Adic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using UnityEngine.EventSystems;

public class BoosterInGameSlot : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler
{
    [Inject]
    public FactoryPanel factory;

    [Inject]
    public PopUpManager popUpManager;

    [Inject]
    public SpriteAtlasCollection spriteCollection;

    public BaseBooster booster;

    protected bool isSelected;

    [SerializeField]
    private Image backImage;

    [SerializeField]
    private Image boosterImage;

    [SerializeField]
    private Button buySlot;

    [SerializeField]
    private GameObject BoosterCount;

    private Transform _transform;
    /// <summary>
    /// Scale captured in init; the pulse grows from it and ToggleSelectorFalse tweens back to it.
    /// </summary>
    private Vector3 _localScale;
    public TMP_Text countText;

    /// <summary>
    /// Number of gems needed to charge the booster, taken from the booster in init; UpdateCount
    /// divides by it.
    /// </summary>
    public int CountCollect;

    public int count;

    public PanelToolTip toolTip;

    public string TooltipText;
    public string ofText;

    private BoosterPanel boosterPanel;

    private Tween loopTween;

    public BoosterInGameSlot()
    {
    }

    public void Awake()
    {
        this.Inject();
    }

    public void init(BaseBooster Booster, BoosterPanel _boosterPanel)
    {
        booster = Booster;
        boosterPanel = _boosterPanel;

        // checkAtlas runs before getAtlas so the BaseGemObject atlas is loaded; the back image
        // uses the Opacity variant of the booster texture.
        spriteCollection.checkAtlas("BaseGemObject", "Materials/BaseGemObject");

        backImage.sprite = spriteCollection.getAtlas("BaseGemObject").GetSprite(booster.TextureName() + "Opacity");
        backImage.SetNativeSize();
        boosterImage.sprite = spriteCollection.getAtlas("BaseGemObject").GetSprite(booster.TextureName());
        boosterImage.SetNativeSize();
        boosterImage.gameObject.SetActive(true);
        _transform = gameObject.transform;
        _localScale = _transform.localScale;

        CountCollect = booster.getCollectCount();
        toolTip.close();
        TooltipText = Singleton<GameManager>.Instance.localization.getText(booster.BoosterType + "Tooltip");
        ofText = Singleton<GameManager>.Instance.localization.getText("of");

    }

    /// <summary>
    /// The panel's color counter is zeroed and the target gem attached before the booster runs.
    /// Then statistics are updated and the pulse and fill are cleared, so charging starts again
    /// from zero.
    /// </summary>
    public void boosterUsed(Board board, BaseGemObject _baseGemObject = null)
    {
        boosterPanel.resetCountColor(booster.color);
        booster.MainGem = _baseGemObject;
        countText.text = 0.ToString();

        booster.BoosterUsed();
        board.statisticsLevel.boosterUsed();

        ToggleSelectorFalse();
        reset();
    }

    /// <summary>
    /// For BoosterYellowRa the count is set back to CountCollect, which fills the icon, plays the
    /// fill-up sound and, through Activate, makes the slot charged again.
    /// </summary>
    public void UnselectedBooster()
    {
        booster.UnselectedBooster();
        if (booster.BoosterType == "BoosterYellowRa")
        {
            UpdateCount(CountCollect);
        }
    }

    public void show()
    {
        if (booster != null)
        {
            booster.show();
        }
    }

    public void UpdateCount(int collected)
    {
        count = collected;
        countText.text = collected.ToString();
        // Fill is collected divided by CountCollect, clamped to 1. With CountCollect 5 and 2 gems
        // the icon is 0.4 full; at 5 or more it is 1, and the fill-up sound plays on every such
        // update.
        float percent = 1f / CountCollect;
        float value = collected * percent;
        if (value >= 1f)
        {
            value = 1f;
            Singleton<GameManager>.Instance._soundManager.playSound(SoundManager.SOUND_BOOSTER_FILLUP);
        }
        boosterImage.fillAmount = value;
        Activate();
    }

    public void Activate()
    {
        if (count >= CountCollect && !isSelected)
        {
            isSelected = true;
            // The null check stops a second pulse tween from stacking. The scale is reset first,
            // so the yoyo runs between the stored scale and that scale plus 0.1 on each axis, 0.4
            // seconds each way, without end.
            if (loopTween == null)
            {
                _transform.localScale = _localScale;
                loopTween = DOTween.To(() => _transform.localScale, x => _transform.localScale = x, new Vector3(_localScale.x + 0.1f, _localScale.y + 0.1f, _localScale.z + 0.1f), 0.4f).SetLoops(-1, LoopType.Yoyo);
                loopTween.Play();
            }
        }
    }

    public void ToggleSelectorFalse()
    {
        isSelected = false;
        if (loopTween != null)
        {
            loopTween.Kill();
            loopTween = null;
            // Killing the loop leaves the scale mid-pulse, so a one-off 0.4 second tween returns
            // it to the stored scale.
            DOTween.To(() => _transform.localScale, x => _transform.localScale = x, _localScale, 0.4f);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        if (!isSelected)
        {
            return;
        }
              

        // A true result from the board's DetrmineBoardState blocks selection, so the click sound
        // and event are skipped too.
        if (Singleton<GameManager>.Instance.board.DetrmineBoardState())
        {
            return;

        }
        Singleton<GameManager>.Instance._soundManager.playSound(SoundManager.SOUND_BOOSTER_CLICK);


        boosterPanel.selectBooster(this);
        Singleton<GameManager>.Instance._GlobalEventDispatcher.dispatchEventWith(GameEvents.SELECTED_BOOSTER, false, null);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // No tooltip while this slot is charged or while the panel already has a chosen booster.
        // Otherwise the text reads like "tooltip 3 of 5", using the current and needed counts.
        if (isSelected || boosterPanel.selected) {
            return;
        }
        transform.parent.transform.SetAsLastSibling();
        Vector2 localPos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(GetComponent<RectTransform>(), eventData.position, eventData.enterEventCamera, out localPos);
        toolTip.transform.localPosition = localPos;
        toolTip.show(TooltipText + " " + count + " " + ofText + " " + CountCollect);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        toolTip.close();
    }

    public void hide()
    {
        UnselectedBooster();
    }

    public void reset()
    {
        isSelected = false;

        boosterImage.fillAmount = 0;
        count = 0;
        countText.text = 0.ToString();
        // Unlike ToggleSelectorFalse, this kills the pulse without tweening the scale back.
        if (loopTween != null)
        {
            loopTween.Kill();
            loopTween = null;
        }
    }

    private void OnDestroy()
    {
        if (loopTween != null)
        {
            loopTween.Kill();
        }
    }
}
