/*
 * Shows a small achievement popup. The achievement number passed as the first init parameter picks
 * its sprite, header and description, and the popup closes itself after a fixed delay. Injection
 * runs in Awake before the base window setup, so the atlas field is set before init uses it.
 */
using Adic;
using DG.Tweening;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class AchievmentsSmall : BaseWindow
{
    [Inject]
    private SpriteAtlasCollection spriteAtlas;

    public Image back;
    public TMP_Text header;
    public TMP_Text description;

    public const float DELAY_SHOW = 3.5f;

    public override void Awake()
    {
        MonoInjectionExtension.Inject(this);
        base.Awake();
    }

    public override void init(object[] prms)
    {
        base.init(prms);
        // Content is filled only for a non-null first parameter; for example, 3 loads sprite
        // "Achievment3" and the texts "AchievmentName3" and "AchievmentTooltip3".
        if (prms[0]!=null)
        {
            spriteAtlas.checkAtlas("UIWindow", "Materials/UIWindow");
            string count = prms[0].ToString();
            this.back.sprite = spriteAtlas.getAtlas("UIWindow").GetSprite("Achievment"+count);
            this.description.text = Singleton<GameManager>.Instance.localization.getText("AchievmentTooltip" + count);
            this.header.text = Singleton<GameManager>.Instance.localization.getText("AchievmentName" + count);
            soundOpenName = SoundManager.SOUND_AHIEVMENT_APPEARED;
        }
    }

    public override void OnShow()
    {
        base.OnShow();
        // After DELAY_SHOW seconds the window deactivates itself.
        DOVirtual.DelayedCall(DELAY_SHOW, delegate () {
            OnDeactivated(false);
        }, true);
    }
}
