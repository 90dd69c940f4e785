/*
 * One comic panel that ComicsManager fades in using its duration and delay. init hides the panel
 * and fills it with either a localized sprite from an atlas or localized text.
 */
using UnityEngine;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;
using Adic;

public class ComicsFrame : MonoBehaviour
{
    [Inject] private SpriteAtlasCollection spriteAtlas;
    public int ComicsID;
    public int FrameID;
    public float duration;
    public float delay;
    public CanvasGroup canvas;
    public Image back;
    public TMP_Text text;
    public ComicsAnimType typeAnimation;
    public bool Localization = false;
   
    void Awake()
    {
        // Injection runs only in localized mode, the only path that uses spriteAtlas.
        if (Localization)
            this.Inject();
    }
    public void init()
    {
        canvas.alpha = 0;
        if (Localization)
        {
            // With ComicsID 3 and FrameID 2 this loads atlas Comics3 and sprite frame2_3.
            spriteAtlas.checkAtlas("Comics" + ComicsID);
            back.sprite = spriteAtlas.getSpriteLocalization("Comics" + ComicsID, "frame" + FrameID + "_" + ComicsID, Singleton<GameManager>.Instance.localization.currentLanguage);
        }
        else
        {
            text.text = Singleton<GameManager>.Instance.localization.getText("comics" + ComicsID + "_" + FrameID);
        }
    }
}
