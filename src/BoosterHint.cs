/*
 * Manages hint overlays. addHint puts a grid-sprite mask over a given object and records it, and
 * clearHollows destroys every recorded mask that still exists and empties the list.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using Adic;

public class BoosterHint : MonoBehaviour
{
    [Inject] private SpriteAtlasCollection spriteCollection;

    public List<GameObject> _hollows;
    public GameObject prefabMask;
    public GameObject rootForMask;

    void Awake()
    {
        this.Inject();
        _hollows = new List<GameObject>();
    }

    public void addHint(GameObject baseGameObject, bool touch = false)
    {
        GameObject hollow = Instantiate(prefabMask);
        // The mask uses the grid sprite at 105 by 105 and is parented without keeping world
        // position, so the copied localPosition lines it up with the object only when both share
        // the same parent space.
        hollow.GetComponent<Image>().sprite = spriteCollection.getAtlas("BaseGemObject").GetSprite("grid");
        hollow.GetComponent<Image>().rectTransform.sizeDelta = new Vector2(105, 105);
        hollow.transform.SetParent(rootForMask.transform, false);
        hollow.transform.localPosition = baseGameObject.transform.localPosition;
        // With touch set, the object is stored in pointeDownGameObject on the mask.
        if (touch) hollow.GetComponent<MaskGameObject>().pointeDownGameObject = baseGameObject;
        _hollows.Add(hollow);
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
        _hollows.Clear();
    }

    public void createMask(List<MaskObject> hollows, string _type)
    {
    }
}
