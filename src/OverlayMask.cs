/*
 * Builds tutorial highlight masks over chosen board cells or over one booster slot, and can move
 * scene objects under another parent. createMask stores the tutorial type and destroys the
 * previous masks. It then instantiates one prefab copy per entry, sizes it to a grid or
 * booster-slot sprite, places it on its target and keeps it in _hollows. changeParentObject reads
 * the type stored by the last createMask call, so it acts only after createMask has run.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class OverlayMask : MonoBehaviour
{
    public GameObject rootFortouch;
    public GameObject rootForMask;
    public GameObject prefabMask;
    /// <summary>
    /// Filled by createMask. clearHollows destroys the entries but does not remove them; destroyed
    /// objects compare equal to null in Unity and are skipped on later passes.
    /// </summary>
    public List<GameObject> _hollows;
    public List<GameObject> gameObjectChangeParent;
    public Transform changeParent;
    private string type;

    void Awake()
    {
        _hollows = new List<GameObject>();
        gameObjectChangeParent = new List<GameObject>();
    }

    public void dispose()
    {
    }
    public void clearHollows()
    {
        foreach (GameObject hollow in _hollows)
        {
            if (hollow != null)
            {
                Destroy(hollow);
            }
        }
    }

    public void createMask(List<MaskObject> hollows, string _type)
    {
        type = _type;
        Board board = Singleton<GameManager>.Instance.board;
        clearHollows();
        if (type == Tutorial.TUTORIAL_TYPE_BOARD || type == Tutorial.TUTORIAL_TYPE_INFORMATION)
        {
            foreach (MaskObject hollow in hollows)
            {
                // The mask key is converted to an int board key and resolved to a row and column;
                // the gem in that cell supplies the mask's position.
                RowColPoint rowCol = board.getRowColByKey(System.Convert.ToInt32(hollow.key));
                BaseGemObject gem = board.getObject(rowCol.row, rowCol.col);

                GameObject mask = Instantiate(prefabMask);
                mask.GetComponent<Image>().sprite = board.spriteCollection.getAtlas("BaseGemObject").GetSprite("grid");
                mask.GetComponent<Image>().SetNativeSize();
                // Scale is applied after SetNativeSize so the grid sprite matches the scaled
                // cells; SetParent with false keeps local values, and the gem's localPosition is
                // then copied as is.
                mask.transform.localScale *= Const.scale;
                mask.transform.SetParent(rootForMask.transform, false);
                mask.transform.localPosition = gem.transform.localPosition;

                // Only entries with touch equal to 1 get the gem as pointeDownGameObject; for
                // other entries the field is left unset.
                if (hollow.touch == 1)
                {
                    mask.GetComponent<MaskGameObject>().pointeDownGameObject = gem.gameObject;
                }

                _hollows.Add(mask);
            }
        }
        else if (type == Tutorial.TUTORIAL_TYPE_BOOSTER)
        {
            // In booster mode only the first entry is read, so an empty list throws here; a key
            // with no slot makes no mask.
            BoosterInGameSlot booster = board.PanelBoosters.getBoosterSlot(hollows[0].key);
            if (booster != null)
            {
                GameObject mask = Instantiate(prefabMask);
                mask.GetComponent<Image>().sprite = board.spriteCollection.getAtlas("GameUI").GetSprite("BoosterSlot");
                mask.GetComponent<Image>().SetNativeSize();

                mask.transform.SetParent(rootForMask.transform, false);
                // Unlike board masks, the world position is copied, so the mask covers the slot
                // whatever its parent's local space.
                mask.transform.position = booster.transform.position;
                mask.GetComponent<MaskGameObject>().pointeDownGameObject = booster.gameObject;
                _hollows.Add(mask);
            }
        }
    }

    public void changeParentObject()
    {
        if (type == Tutorial.TUTORIAL_TYPE_BOOSTER)
        {
            Board board = Singleton<GameManager>.Instance.board;
            // Booster mode moves the whole booster panel under changeParent and shows it; board
            // mode moves each listed object instead; the information type changes nothing here.
            board.PanelBoosters.transform.SetParent(changeParent.transform, false);
            board.PanelBoosters.visiblePanel(string.Empty, true);
        }
        else if (type == Tutorial.TUTORIAL_TYPE_BOARD)
        {
            foreach (GameObject target in gameObjectChangeParent)
            {
                target.transform.SetParent(changeParent.transform, false);
            }
        }

    }


}
