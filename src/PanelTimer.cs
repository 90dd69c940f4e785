/*
 * Shows the level timer, its progress bar and three star markers, and drops a star as time passes
 * each threshold. init subscribes to time changes, turns the level's three score values into
 * fractions of the maximum time and places each star along the bar at its fraction. On each time
 * change, onChange updates the text and fill, hides every star whose threshold the fill has
 * reached and decrements stars once per star. reset restores the stars and flags but keeps the
 * subscription.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class PanelTimer : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    public TMP_Text timerText;
    Board board;
    public Image StarGold;
    public Image StarSilver;
    public Image StarBronze;
    public Image ProgressBarValue;
    bool GoldDeactivated;
    bool SilverDeactivated;
    bool BronzeDeactivated;

    float PercentTimeGold;
    float PercentTimeBronze;
    float PercentTimeSilver;
    public int stars;
    public PanelToolTip toolTip;
    string ToolTipText;
    public void init(Board _board)
    {
        board = _board;
        board.eventDispatcher.addEventListener(BoardEvent.TIME_CHANGE, onChange);
        StarGold.sprite = _board.spriteCollection.getAtlas("BaseGemObject").GetSprite("StarGold");
        StarSilver.sprite = _board.spriteCollection.getAtlas("BaseGemObject").GetSprite("StarSilver");
        StarBronze.sprite = _board.spriteCollection.getAtlas("BaseGemObject").GetSprite("StarBronze");

        var points = board.CurrentLevel.scores;
        int topTimer = board._limitManager.MaxTime; 

        // scores holds bronze, silver and gold values in the same unit as MaxTime, and each
        // becomes the fill level at which that star is lost. Example: MaxTime 120 with gold 30
        // gives 1 − 30/120 = 0.75, so gold goes once the fill is at or below 0.75.
        PercentTimeBronze = 1 - (points[0] * 1.0f / topTimer);
        PercentTimeSilver = 1 - (points[1] * 1.0f / topTimer);
        PercentTimeGold = 1 - (points[2] * 1.0f / topTimer);

        // Each star's x is the bar width times its fraction, measured from the star's parent
        // origin.
        float max = ProgressBarValue.rectTransform.sizeDelta.x;

        StarGold.transform.localPosition = new Vector3(max*PercentTimeGold,0,0);
        StarSilver.transform.localPosition = new Vector3(max*PercentTimeSilver,0,0);
        StarBronze.transform.localPosition = new Vector3(max*PercentTimeBronze,0,0);
        stars = 3;
        toolTip.close();
        ToolTipText = Singleton<GameManager>.Instance.localization.getText("TimerTooltip");
    }

    private void onChange(GameEvent e)
    {
        string timer = DateTimeUtil.getTimerTime(board._limitManager.TimeLeft);
        // An empty result from the formatter is shown as 00:00.
        if (string.IsNullOrEmpty(timer))
        {
            timer = "00:00";
        }

        timerText.text = timer;
        float value = (board._limitManager.TimeAmountFill());
        ProgressBarValue.fillAmount = value;

        // Each flag lets its star count only once; several stars can drop in one call when the
        // fill passes more than one threshold.
        if (!GoldDeactivated && value <= PercentTimeGold)
        {
            StarGold.gameObject.SetActive(false);
            GoldDeactivated = true;
            stars--;
        }

        if (!SilverDeactivated && value <= PercentTimeSilver)
        {
            StarSilver.gameObject.SetActive(false);
            SilverDeactivated = true;
            stars--;
        }

        if (!BronzeDeactivated && value <= PercentTimeBronze)
        {
            StarBronze.gameObject.SetActive(false);
            BronzeDeactivated = true;
            stars--;
        }
    }

    /// <summary>
    /// reset leaves the TIME_CHANGE listener and the bar fill unchanged, and blanks the text.
    /// </summary>
    public void reset()
    {
        stars = 3;
        if (timerText)
        {
            timerText.text = " ";
        }

        GoldDeactivated = false;
        SilverDeactivated = false;
        BronzeDeactivated = false;
        StarSilver.gameObject.SetActive(true);
        StarGold.gameObject.SetActive(true);
        StarBronze.gameObject.SetActive(true);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(
            GetComponent<RectTransform>(), eventData.position, eventData.enterEventCamera, out localPoint);
        // toolTip is used without a null check here and in init, so it must be assigned.
        toolTip.transform.localPosition = localPoint;
        toolTip.show(ToolTipText);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        toolTip.close();
    }
}
