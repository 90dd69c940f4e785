/*
 * Pages through tips 1 to max, which is 14. Each page loads the localized text Help{n} and the
 * sprite HelpType{n} from the UIWindow atlas and shows n/14. init resets to page 1 and hands the
 * window to each TipsSlot, which can jump to a page through setCurrent. next and prev stop at the
 * ends.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using Adic;

/// <summary>
/// Window that shows the game tips one page at a time.
/// </summary>
public class Tips : BaseWindow
{
    [Inject]
    SpriteAtlasCollection spriteAtlas;


    /// <summary>
    /// The page count is fixed here, so adding a tip needs matching Help and HelpType entries and a
    /// change to this value.
    /// </summary>
    private const int max = 14;
    private int current;

    public Image HelpImage;

    public TMP_Text HelpText;
    public TMP_Text numberText;
    public TipsSlot[] tipsSlots;

    public TMP_Text ButtonExitText;
    public TMP_Text ButtonCreditsText;

    public Text headerText;

    [Inject]
    PopUpManager popUpManager;

    public Tips()
    {
    }
	
    public override void Awake()
    {
        this.Inject();
        base.Awake();
    }

    public override void init(params object[] prms)
    {
        base.init(prms);
        // The atlas is checked before updateCurrent reads HelpType sprites from it.
        spriteAtlas.checkAtlas("UIWindow", "Materials/UIWindow");
        current = 1;
        updateCurrent();

        headerText.text = Singleton<GameManager>.Instance.localization.getText("HeaderTips");
        ButtonExitText.text = Singleton<GameManager>.Instance.localization.getText("PleloaderExit");
        ButtonCreditsText.text = Singleton<GameManager>.Instance.localization.getText("ButtonCredits");
        for (int i = 0; i < tipsSlots.Length; i++)
        {
            tipsSlots[i].init(this);
        }
    }

    /// <summary>
    /// Triggers when press play button.
    /// </summary>
    private void onPlay()
    {
        OnDeactivated(false);
    }	

    public void onCredits()
    {
        popUpManager.LoadScene("Credits", true);
        OnDeactivated(false);
    }


    public void next()
    {
        if (current < max)
        {
            current++;
            updateCurrent();
        }
    }

    /// <summary>
    /// Unlike next and prev, the id is not clamped, so callers must pass a value from 1 to 14 to
    /// stay within the paged range.
    /// </summary>
    public void setCurrent(int id)
    {
        current = id;
        updateCurrent();
    }

    private void updateCurrent()
    {
        HelpText.text = Singleton<GameManager>.Instance.localization.getText("Help" + current);
        HelpImage.sprite = spriteAtlas.getAtlas("UIWindow").GetSprite("HelpType" + current);
        numberText.text = current + "/" + max;
    }

    public void prev()
    {
        if (current > 1)
        {
            current--;
            updateCurrent();
        }
    }
}
