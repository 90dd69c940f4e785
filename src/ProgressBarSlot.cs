/*
 * Draws one segment of the room's progress bar and its hover tooltip. init picks the active or
 * inactive segment sprite named from type, swaps every crystal to the matching decoration and
 * builds the tooltip text. activated later turns the segment active with a flip. Sprites come from
 * the episode atlas through spriteCollection, which Awake injects.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Adic;

public class ProgressBarSlot : MonoBehaviour,IPointerEnterHandler, IPointerExitHandler { 

    [Inject] private SpriteAtlasCollection spriteCollection;

    public Image back;

    public int levelID;

	public bool active;

	/// <summary>
	/// Part of the segment sprite name: type 2 gives "ProgressBarPart2Active" or
	/// "ProgressBarPart2InActive".
	/// </summary>
	public int type;

    private int episode = 0;

    public Image[] crystals;

    public PanelToolTip toolTip;
    public string toolTipText;
    public RectTransform rootForTooltip;
    public RectTransform CanvasRect;

    public void Awake()
    {
        this.Inject();
    }

    public void init(int level, bool _active) {
        
	    active = _active;
		levelID = level;

		episode = Singleton<GameManager>.Instance.gameCache.episode;
		spriteCollection.checkAtlas("GameRoom"+episode,"Materials/GameRoom"+episode);

		if(active) {
                            back.sprite = spriteCollection.getAtlas("GameRoom"+episode).GetSprite("ProgressBarPart" + type + "Active");
                            back.SetNativeSize();
                            
                            foreach (var crystal in crystals)
                            {
                            crystal.sprite = spriteCollection.getAtlas("GameRoom"+episode).GetSprite("DecorationActive");
                            crystal.SetNativeSize();  
                            }
		} else {
                            back.sprite = spriteCollection.getAtlas("GameRoom"+episode).GetSprite("ProgressBarPart" + type + "InActive");
                            back.SetNativeSize();
							
                            foreach (var crystal in crystals)
                            {
                            crystal.sprite = spriteCollection.getAtlas("GameRoom"+episode).GetSprite("DecorationInActive");
                            crystal.SetNativeSize();  
                            }
		}
		
		// The tooltip is the localized "Level" text, a space, then the level id.
		toolTipText = Singleton<GameManager>.Instance.localization.getText("Level")+" "+ level;
		
    }

    /// <summary>
    /// The slot turns 90 degrees on Y over 1 s, the sprites swap while it is edge-on, and then it
    /// turns back over 1 s. It uses episode from the last init.
    /// </summary>
    public void activated() {
        Singleton<GameManager>.Instance._soundManager.playSound(SoundManager.SOUND_FRESKA);
        transform.DORotate(new Vector3(0, 90, 0), 1).OnComplete(() => {
                        foreach (var crystal in crystals)
                        {
                            crystal.sprite = spriteCollection.getAtlas("GameRoom"+episode).GetSprite("DecorationActive");
                            crystal.SetNativeSize();  
                        }
                        back.sprite =  spriteCollection.getAtlas("GameRoom"+episode).GetSprite("ProgressBarPart" + type + "Active");
                        transform.DORotate(new Vector3(0, 0, 0), 1);
        });
    }

    
    public void OnPointerEnter(PointerEventData eventData) {
        Vector2 localPoint;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(rootForTooltip, eventData.position, eventData.enterEventCamera, out localPoint);
        
        // Keeps the tooltip inside the right edge of the canvas: with xMax 500 and a width of 200,
        // a point at x 400 moves to 300.
        if (localPoint.x + toolTip.GetComponent<RectTransform>().sizeDelta.x > CanvasRect.rect.xMax) {
            localPoint.x = CanvasRect.rect.xMax - toolTip.GetComponent<RectTransform>().sizeDelta.x;
        }
        
        toolTip.transform.localPosition = localPoint;
        toolTip.show(toolTipText);
    }

    public void OnPointerExit(PointerEventData eventData) {
        toolTip.close();
    }
}
