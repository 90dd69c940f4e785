/*
 * A map button for one episode that shows it as open or closed, opens it on click, and plays its
 * unlock animation. init must run first: it stores the open state, loads the localized words used
 * in every message, shows or hides the waypoint images and the close overlay, and resets the
 * tooltip. click either resets the game cache and loads the GameRoom scene, or shows a closed
 * message and dispatches a closed-pyramid event. showOpen runs the unlock animation and keeps the
 * map blocked until the overlay dissolve ends. Pointer enter and exit move, show and hide the
 * tooltip.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using Coffee.UIExtensions;
using Adic;

public class EpisodeButton: MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [Inject]
    PopUpManager popUpManager;

    [Inject]
	MapBottomPanel mapBottomPanel;

    public int episodeID;
    public List<Image> waypointImage;
    public GameObject close;
    public PanelToolTip toolTip;
    public string ToolTipText;
    public RectTransform toolTipRoot;
    public bool openEpisode;
    string pyramidText, closeText, openText;
    public RectTransform CanvasRect;
    /// <summary>
    /// Used both as the stagger between waypoints and as each waypoint's fade and bounce time, so
    /// with four waypoints the overlay dissolve starts after 4 * 0.5 = 2 seconds.
    /// </summary>
    static float DELAY_WAYPOINT = 0.5f;


    private void Awake()
    {
        this.Inject();
    }


    public void click()
    {
        // Checks the user's saved state when clicked rather than the openEpisode field set by
        // init.
        if (Singleton<GameManager>.Instance.User.IsOpenEpisode(episodeID))
        {
            Singleton<GameManager>.Instance.levelManager.CheckNewEpisode(episodeID);
            Singleton<GameManager>.Instance.gameCache.reset();
            // The episode is written after reset(), so that reset cannot clear it before the scene
            // loads.
            Singleton<GameManager>.Instance.gameCache.episode = episodeID;
            popUpManager.LoadScene("GameRoom", true);
        }
        else
        {
			// The words come from init; if init has not run they are null, and string
			// concatenation turns them into empty text.
			mapBottomPanel.information.SetText( pyramidText +" "+ episodeID +" "+ closeText);
			Singleton<GameManager>.Instance._GlobalEventDispatcher.dispatchEventWith(GameEvents.CLICK_CLOSED_PYRAMID, false);
		}
		
    }

    public void init(bool open)
    {
        openEpisode = open;

        pyramidText = Singleton<GameManager>.Instance.localization.getText("Pyramid");
        closeText = Singleton<GameManager>.Instance.localization.getText("Close");
        openText = Singleton<GameManager>.Instance.localization.getText("Open");
        if(open)
        {
            foreach (Image img in waypointImage)
            {
                img.gameObject.SetActive(true);
            }
            close.SetActive(false);
            
            ToolTipText = pyramidText + " " + episodeID + " " + openText;
        }
        else
        {
            foreach (Image img in waypointImage)
            {
                img.gameObject.SetActive(false);
            }
            close.SetActive(true);
            ToolTipText = pyramidText + " " + episodeID + " " + closeText;
        }
        // Reparenting with worldPositionStays false puts the tooltip in toolTipRoot space, the
        // same space OnPointerEnter uses for its local point.
        toolTip.close();
        toolTip.transform.SetParent(toolTipRoot, false);

      
       
    }

    /// <summary>
    /// Map calls this after init(false), when the waypoints are hidden and the overlay is showing.
    /// Input stays blocked from the start until the dissolve completes: with three waypoints that
    /// is 1.5 s of waypoints plus the 3 s dissolve.
    /// </summary>
    public void showOpen(Map map )
    {
        map.BlockRaycast();
        ToolTipText = pyramidText + " " + episodeID + " " + openText;
        // show waypoint
        for (int i = 0; i < waypointImage.Count;  i ++)
        {
            // A near-instant fade to alpha 0 before activation makes each waypoint appear from
            // invisible instead of flashing at full alpha.
            waypointImage[i].CrossFadeAlpha(0, 0.01f, true);
            waypointImage[i].gameObject.SetActive(true);
            createFade( waypointImage[i], i*DELAY_WAYPOINT);
        }
        DOVirtual.DelayedCall(waypointImage.Count * DELAY_WAYPOINT, () => {
            Singleton<GameManager>.Instance._soundManager.playSoundOnce(SoundManager.SOUND_PYRAMID_OPEN);
            UIDissolve closeDissolve = close.GetComponent<UIDissolve>();

            // Tweens the overlay's UIDissolve location from its current value to 1 over 3 seconds.
            DOTween.To(() => closeDissolve.location, x => closeDissolve.location = x, 1, 3)
            .OnComplete(() => {
                map.UnBlockRaycast();
            });
        });

    }

    /// <summary>
    /// After the delay, fades the image to full alpha and bounces it. Each tween runs twice in Yoyo
    /// mode, so it rises 50 units and grows to 1.5 scale over 0.5 s, then returns over another 0.5
    /// s.
    /// </summary>
    private void createFade(Image image , float delay)
    {
        
        DOVirtual.DelayedCall(delay, () => {
            Singleton<GameManager>.Instance._soundManager.playSound(SoundManager.SOUND_WAY_POINT);
            Sequence s = DOTween.Sequence();
            image.CrossFadeAlpha(1, DELAY_WAYPOINT, true);
            // The target Y is read when the delayed call fires, so it is measured from the image's
            // position at that moment.
            s.Append(image.transform.DOLocalMoveY(image.transform.localPosition.y + 50, DELAY_WAYPOINT).SetLoops(2, LoopType.Yoyo).SetEase(Ease.OutBack));
            s.Join(image.transform.DOScale(new Vector3(1.5f, 1.5f, 1.5f), DELAY_WAYPOINT).SetLoops(2, LoopType.Yoyo).SetEase(Ease.Linear));
            s.Play();
        });
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Converts the pointer's screen position into toolTipRoot's local space.
        RectTransformUtility.ScreenPointToLocalPointInRectangle(toolTipRoot, eventData.position, eventData.enterEventCamera, out Vector2 localpoint);

        // Keeps the tooltip from running past the right edge: with xMax 500, width 200 and a local
        // x of 400, x is moved to 300.
        if (localpoint.x +toolTip.GetComponent<RectTransform>().sizeDelta.x > CanvasRect.rect.xMax)
        {
            localpoint.x = CanvasRect.rect.xMax - toolTip.GetComponent<RectTransform>().sizeDelta.x;
        }

        toolTip.transform.localPosition = localpoint;
        toolTip.show(ToolTipText);
        // The same text is also copied into the bottom panel's information line.
        mapBottomPanel.information.SetText(ToolTipText);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        toolTip.close();
    }
}
