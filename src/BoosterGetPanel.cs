/*
 * Popup announcing a received booster. init takes the booster as its first parameter and uses its
 * BoosterType to fill the localized description, the header sprite and the large booster image.
 */
using Adic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BoosterGetPanel : BaseWindow
{
	private BaseBooster booster;

	[SerializeField]
	private Text boosterDescription;

	[SerializeField]
	private Image boosterImage;

	[SerializeField]
	private Image ribbon;

	[SerializeField]
	private Image boosterName;

	[Inject]
	private SpriteCollection spriteCollection;

	public override void Awake()
	{
		// Injection runs before base.Awake, so spriteCollection is set by the time init uses it.
		this.Inject();
		base.Awake();
	}

	public override void init(params object[] prms)
	{
		base.init(prms);
		spriteCollection.checkAtlas("Header", "Materials/Header");
		booster = (prms[0] as BaseBooster);
		boosterDescription.text = Singleton<GameManager>.Instance.localization.getText("BoosterGetDescription");
		boosterName.sprite = spriteCollection.getAtlas("Header").getTexture("Header" + booster.BoosterType);
		boosterName.SetNativeSize();
		// The large image loads from the BoosterType followed by Big, and SetNativeSize then sizes
		// the image to that sprite.
		boosterImage.sprite = (Resources.Load("Materials/BoosterBig/" + booster.BoosterType + "Big", typeof(Sprite)) as Sprite);
		boosterImage.SetNativeSize();
	}

	public void onShareButton()
	{
	}
}
