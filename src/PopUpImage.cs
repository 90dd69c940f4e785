/*
 * Timed popup picture. init loads the named atlas if needed, takes the localized sprite at native
 * size and shrinks it to half scale. show tweens it to full size over one second, waits
 * DELAY_POPUP more seconds, then destroys the object.
 */
using UnityEngine;
using UnityEngine.UI;
using Adic;
using DG.Tweening;

public class PopUpImage : MonoBehaviour {


    [Inject]
    private SpriteAtlasCollection spriteAtlas;
    /// <summary>
    /// Seconds the image stays at full size before it is destroyed.
    /// </summary>
    public const float DELAY_POPUP = 1.0f;
    public Image back;

    public void Awake()
    {
        MonoInjectionExtension.Inject(this);
    }

    public void init(string AtlasName, string TextureName, string Localization)
    {
        spriteAtlas.checkAtlas(AtlasName, "Materials/" + AtlasName);
        back.sprite = spriteAtlas.getSpriteLocalization(AtlasName, TextureName, Localization);
        back.SetNativeSize();
        back.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
    }

    public void show()
    {
        DOTween.To(() => {return back.transform.localScale;}, x => back.transform.localScale = x, new Vector3(1.0f, 1.0f, 1.0f), 1.0f).OnComplete(
            () => { 
                // The true argument makes the delay ignore Time.timeScale, so the popup still
                // disappears while the game is paused.
                DOVirtual.DelayedCall(DELAY_POPUP, () => {Destroy(this.gameObject);}, true);
            }
        );
    }
}
