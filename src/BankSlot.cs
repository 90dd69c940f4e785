/*
 * Displays one coin pack in the bank. init stores the price record, writes the price and coin
 * count, loads the pack image from the UIWindow atlas by the record's name, and shows the bonus
 * badge only when free coins are above zero. Dependencies are injected in Awake, so init must run
 * after Awake.
 */
using UnityEngine;

using Adic;
using UnityEngine.UI;

public class BankSlot : MonoBehaviour
{
    [Inject]
    private SpriteCollection spriteCollection;
    [Inject]
    private PopUpManager popUpManager;

    public Text packName;
    public Image packImage;
    public GameObject bonus;
    public Text bonusText;
    public Text bonusCount;
    public FBPriceData item;
    public Image ButtonImage;
    public Text ButtonText;

    public bool isPressButon;

    public void Awake()
    {
        this.Inject();
    }

    public void init(FBPriceData _item, bool SelectSlot = false)
    {
        // checkAtlas runs before any getAtlas call so the atlas is loaded from its resource path
        // first.
        spriteCollection.checkAtlas("UIWindow", "Materials/UIWindow");
        // The badge is hidden first, so a slot with zero free coins never shows it.
        this.bonus.SetActive(false);
        this.item = _item;
        if (SelectSlot)
        {
            this.ButtonImage.sprite = spriteCollection.getAtlas("UIWindow").getTexture("BankButtonGold");
        }
        // The price gets a dollar prefix; for example, price 9.99 becomes "$9.99".
        this.ButtonText.text = '$'+this.item.price.ToString();
        this.packName.text = this.item.coins.ToString();
        this.packImage.sprite = spriteCollection.getAtlas("UIWindow").getTexture(item.name); 
        this.packImage.SetNativeSize();
        if (this.item.freeCoins > 0)
        {
            this.bonus.SetActive(true);
            this.bonusCount.text = this.item.freeCoins.ToString();
        }
    }

    public void onButtonBuyClick()
    {
        // The flag is set on the first click and is not cleared in this class, so the click sound
        // plays only once per slot.
        if (!isPressButon)
        {
            isPressButon = true;
            Singleton<GameManager>.Instance._soundManager.playSound(SoundManager.SOUND_BUTTON_DEFAULT);
        }
    }

    protected void onCancel()
    {
    }

    protected void onInitiate()
    {
    }

    protected void onComplete()
    {
        popUpManager.show("PanelMessageBox", false, null, Singleton<GameManager>.Instance.localization.getText("PaymentSuccessful"));
    }
}
