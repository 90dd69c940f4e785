/*
 * Shows one achievement icon, swapping to a locked sprite when the achievement is not earned, and
 * shows a localized tooltip at the pointer on hover. The injected atlas collection is filled in
 * Awake, before init runs, and init needs it because it loads the UIWindow atlas and reads sprites
 * from it. init also fetches the tooltip text once, so the pointer handlers only place and show
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using Adic;

public class AchivmentsSlot : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    [Inject]
    SpriteAtlasCollection spriteAtlas;

    public Achievements type;
    public Image back;
    private bool locked = false;
    public PanelToolTip toolTip;
    private string toolTipText;


    private void Awake()
    {
        this.Inject();
    }

    public void init(Achievements _type, bool _locked)
    {
        locked = _locked;
        type = _type;
        spriteAtlas.checkAtlas("UIWindow", "Materials/UIWindow");
        if(locked){
            
                // Sprite names are built from the enum name: a value named X gives AchievmentXLock
                // here and AchievmentX in the unlocked branch, and both must exist in the UIWindow
                // atlas.
                back.sprite = spriteAtlas.getAtlas("UIWindow").GetSprite("Achievment" + type.ToString() +"Lock");
            
        } else {
            
                back.sprite = spriteAtlas.getAtlas("UIWindow").GetSprite("Achievment" + type.ToString());
            
        }
        // The tooltip is optional; the pointer handlers skip a slot without one.
        if(toolTip != null)
        {
            toolTip.close();
            toolTipText = Singleton<GameManager>.Instance.localization.getText("AchievmentTooltip" + type);

        }

    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (toolTip == null)
        {
            return;
        }
        // Moving the parent to the end of its sibling list draws it above neighbouring slots, so
        // the tooltip is not covered by them.
        transform.parent.transform.SetAsLastSibling();
        Vector2 localPos;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(GetComponent<RectTransform>(), eventData.position, eventData.enterEventCamera, out localPos);
        toolTip.transform.localPosition = localPos;
        toolTip.show(toolTipText);
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (toolTip != null)
        {
            toolTip.close();
        }
    }
}
