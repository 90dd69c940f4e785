/*
 * Builds and coordinates the row of in-game booster slots. init creates one slot for each active
 * user booster with a level above zero and keys its gem counter by the booster color in gemCount.
 * Collected gems raise the matching color's count and push it to that slot. A charged slot calls
 * selectBooster, which fires an auto booster at once or leaves it pending, and a click on the
 * panel cancels a pending non-auto booster. selectedBooster is the shared state read by selected
 * and canGemSelected.
 */
using Adic;
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;
using TMPro;

public class BoosterPanel : MonoBehaviour, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler
{
    [Inject]
    public GameObjectFactory factoryGameObject;

    [Inject]
    public FactoryPanel factoryPanel;

    public GameObject slotPrefab;
    public Transform rootForBoosters;

    public GameObject[] points;

    public GameObject PointCall;

    public BoosterHint boosterHint;

    /// <summary>
    /// Set after the first init; later calls only re-show clickSlot when there are no boosters, so
    /// slots are built once.
    /// </summary>
    private bool isInit = false;
    public GameObject clickSlot;
    private Board board;

    public BoosterInGameSlot selectedBooster;

    private List<BoosterInGameSlot> BoosterInGameSlots = new List<BoosterInGameSlot>();

    public Dictionary<string ,int> gemCount = new Dictionary<string, int>();

    /// <summary>
    /// True when at least one slot was created; when false the panel shows the empty tooltip and
    /// keeps clickSlot on.
    /// </summary>
    private bool notEmpty;

    public PanelToolTip toolTip;

    public string TooltipText;

    private void Awake()
    {
        this.Inject();
    }

    public void init(Board _board)
    {
        if (isInit)
        {
            if (!notEmpty)
            {
                clickSlot.SetActive(true);
            }
            return;

        }
        toolTip.close();
        board = _board;
        notEmpty = false;

        clickSlot.SetActive(false);
        // i counts every entry, including skipped ones, so each booster takes the point at its
        // position in the user dictionary; points must reach the position of the last active
        // entry.
        int i = 0;
        foreach (KeyValuePair<string, BoosterUserData> item in Singleton<GameManager>.Instance.User.UserActviveBoosters)
        {
            if (item.Value.level > 0)
            {
                notEmpty = true;
                BaseBooster booster = factoryGameObject.createBooster(item.Key);
                booster.level = item.Value.level;

                // Dictionary.Add throws on a duplicate key, so no two active boosters may share a
                // color.
                gemCount.Add(booster.color, 0);

                GameObject boosterItem = GameObject.Instantiate(slotPrefab);
                boosterItem.transform.SetParent(points[i].transform, false);

                BoosterInGameSlot boosterSlot = boosterItem.GetComponent<BoosterInGameSlot>();
                boosterSlot.init(booster, this);
                BoosterInGameSlots.Add(boosterSlot);
                
                 
            }
            i++;
        }

        if (!notEmpty)
        {
            TooltipText = Singleton<GameManager>.Instance.localization.getText("BoosterPanelEmptyTooltip");
            clickSlot.SetActive(true);
        }
        
        isInit = true;

    }

    public BoosterInGameSlot getBoosterSlot(string booster)
    {
        foreach (BoosterInGameSlot item in BoosterInGameSlots)
        {
            if (item.booster.BoosterType == booster)
            {
                return item;
            }
        }
        return null;
    }

    public BoosterInGameSlot getBoosterSlotByColor(string color)
    {
        foreach (BoosterInGameSlot item in BoosterInGameSlots)
        {
            if (item.booster.color == color)
            {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// With the default active of false this hides every slot except the one of the given type;
    /// passing true shows them again.
    /// </summary>
    public void visiblePanel(string booster, bool active = false)
    {
        foreach (BoosterInGameSlot item in BoosterInGameSlots)
        {
            if (item.booster.BoosterType != booster)
            {
                item.gameObject.SetActive(active);
            }
        }
    }

    public void reset()
    {
        selectedBooster = null;
        // Clears the selection first, then strips gem masks, empties PointCall and zeroes each
        // slot and its color count.
        UnselectedBooster();
        clearActiveBooster();
        foreach (BoosterInGameSlot item in BoosterInGameSlots)
        {
            item.reset();
            resetCountColor(item.booster.color);
        }
    }

    /// <summary>
    /// This leaves selectedBooster untouched; it only removes the mask from every gem on the board,
    /// skipping empty cells and cells without an object.
    /// </summary>
    public void UnselectedBooster()
    { 
        int rows = board.gemArray.GetLength(0);
        int cols = board.gemArray.GetLength(1);
        GridElement element;
        for (int i = 0; i < rows; i++)
        {
            for ( int j =0; j < cols; j++)
            {
                element = board.gemArray[i, j];
                if (element != null && element.baseObject != null)
                {
                    element.baseObject.DestroyMask();
                }
            }
        }
    }

    /// <summary>
    /// Gems not flagged collectForBooster, or of a color with no slot, are ignored. Otherwise the
    /// count goes, for example, from 2 to 3, and the slot of that color redraws its fill and may
    /// become charged.
    /// </summary>
    public void collectionGem(BaseGemObject obj)
    {
        if (obj != null && obj.collectForBooster)
        {
            string color = obj.color;
            
            if (gemCount.ContainsKey(obj.color))
            {
                gemCount[obj.color]++;
                BoosterInGameSlot booster = getBoosterSlotByColor(color);
                booster.UpdateCount(gemCount[color]);
            }
        }
    }

    public void resetCountColor(string color)
    {
        // The indexer adds the key if it is absent, so this works for any color string.
        gemCount[color] = 0;
    }

    public void ShowSelectedBooster(GameObject booster)
    {
        clickSlot.SetActive(true);
        booster.transform.SetParent(PointCall.transform, false);
    }

    /// <summary>
    /// Re-arms slots that still hold enough gems and empties PointCall; it does not clear
    /// selectedBooster.
    /// </summary>
    public void usedComplete()
    {
        foreach (BoosterInGameSlot item in BoosterInGameSlots)
        {
            item.Activate();
        }
        clearActiveBooster();
    }

    public void clearActiveBooster()
    {
        // Unity's Destroy takes effect at the end of the frame, so the children stay in place
        // during this loop.
        foreach (Transform item in PointCall.transform)
        {
            Destroy(item.gameObject);
        }
        clickSlot.SetActive(false);
    }

    /// <summary>
    /// Ignored while another booster is pending. An auto booster fires straight away, and in both
    /// cases every slot drops its charged pulse until Activate runs again.
    /// </summary>
    public void selectBooster(BoosterInGameSlot slot)
    {
        if (selectedBooster == null)
        {
            selectedBooster = slot;
            selectedBooster.show();
            if (selectedBooster.booster.auto)
            {
                selectedBooster.boosterUsed(board);
            }
            foreach (BoosterInGameSlot item in BoosterInGameSlots)
            {
                item.ToggleSelectorFalse();
            }

            

        }

    }


    public bool selected
    {
        get {
            return selectedBooster != null;
        }
    }

    public bool canGemSelected(BaseGemObject gem)
    {
        return selected && gem.CanSelectByBooster(selectedBooster.booster.BoosterType);
    }



    /// <summary>
    /// A click on the panel cancels a pending non-auto booster: the slot is unselected, PointCall
    /// is emptied, and slots that still hold enough gems pulse again.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (selected && !selectedBooster.booster.auto)
        {
            selectedBooster.hide();
            selectedBooster = null;
            clearActiveBooster();
            foreach (BoosterInGameSlot item in BoosterInGameSlots)
            {
                item.Activate();
            }
        }

    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (!notEmpty)
        {
            Vector2 localPos;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(GetComponent<RectTransform>(), eventData.position, eventData.enterEventCamera, out localPos);
            toolTip.transform.localPosition = localPos;
            toolTip.show(TooltipText);
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (!notEmpty)
        {
            toolTip.close();
        }
    }
}
