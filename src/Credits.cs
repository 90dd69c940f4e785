/*
 * Fills 24 localized credit lines, then scrolls the credits upward. Three triggers share the same
 * ending logic: the scroll finishing, a pointer press, or the button. After the final comic
 * (comicsID 5), the first trigger shows a GameFinished message box whose callback loads Preloader.
 * In every other case, and on any trigger once that box is shown, Preloader loads at once.
 * showWindow is the only state the three paths share.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using DG.Tweening;
using Adic;

public class Credits : MonoBehaviour, IPointerDownHandler
{
    public Text TextCredits1;
    public Text TextCredits2;
    public Text TextCredits3;
    public Text TextCredits4;
    public Text TextCredits5;
    public Text TextCredits6;
    public Text TextCredits7;
    public Text TextCredits8;
    public Text TextCredits9;
    public Text TextCredits10;
    public Text TextCredits11;
    public Text TextCredits12;
    public Text TextCredits13;
    public Text TextCredits14;
    public Text TextCredits15;
    public Text TextCredits16;
    public Text TextCredits17;
    public Text TextCredits18;
    public Text TextCredits19;
    public Text TextCredits20;
    public Text TextCredits21;
    public Text TextCredits22;
    public Text TextCredits23;
    public Text TextCredits24;
    public TMP_Text ButtonCreditsText;
    /// <summary>
    /// Set once the finished-game message box is up. From then on any press, button click or scroll
    /// end loads Preloader at once instead of showing the box again.
    /// </summary>
    public bool showWindow = false;
    [Inject] private PopUpManager popUpManager;

    private void Awake()
    {
        this.Inject();
    }



    /// <summary>
    /// On the first press after comic 5 this shows the GameFinished box. On any other first press,
    /// or any press once the box is up, it loads Preloader directly.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (!showWindow)
        {
            if (Singleton<GameManager>.Instance.gameCache.comicsID == 5)
            {
                var window = popUpManager.ShowOnly("PanelMessageBox", false, null, Singleton<GameManager>.Instance.localization.getText("GameFinished"));
                // GotoPreloader is stored as the window's onHide callback.
                window.onHide = GotoPreloader;
                showWindow = true;
            }
            else
            {
                popUpManager.LoadScene("Preloader");
            }
        }
        else
        {
            popUpManager.LoadScene("Preloader");
        }
    }

    /// <summary>
    /// Passed only as the message box's onHide callback, in each of the three places that show the
    /// box.
    /// </summary>
    void GotoPreloader()
    {
        popUpManager.LoadScene("Preloader");
    }

	/// <summary>
	/// Button handler with the same branching as OnPointerDown, so clicks and taps lead to the same
	/// result.
	/// </summary>
	public void OnButton()
	{
        if (!showWindow)
        {
            if (Singleton<GameManager>.Instance.gameCache.comicsID == 5)
            {
                var window = popUpManager.ShowOnly("PanelMessageBox", false, null, Singleton<GameManager>.Instance.localization.getText("GameFinished"));
                window.onHide = GotoPreloader;
                showWindow = true;
            }
            else
            {
                popUpManager.LoadScene("Preloader");
            }
        }
        else
        {
            popUpManager.LoadScene("Preloader");
        }
    }


    
    // Start is called before the first frame update
    void Start()
    {
        // Keys run from CreditsText1 to CreditsText24 in order, and the button label comes from
        // MapBack.
        TextCredits1.text = Singleton<GameManager>.Instance.localization.getText("CreditsText1");
        TextCredits2.text = Singleton<GameManager>.Instance.localization.getText("CreditsText2");
        TextCredits3.text = Singleton<GameManager>.Instance.localization.getText("CreditsText3");
        TextCredits4.text = Singleton<GameManager>.Instance.localization.getText("CreditsText4");
        TextCredits5.text = Singleton<GameManager>.Instance.localization.getText("CreditsText5");
        TextCredits6.text = Singleton<GameManager>.Instance.localization.getText("CreditsText6");
        TextCredits7.text = Singleton<GameManager>.Instance.localization.getText("CreditsText7");
        TextCredits8.text = Singleton<GameManager>.Instance.localization.getText("CreditsText8");
        TextCredits9.text = Singleton<GameManager>.Instance.localization.getText("CreditsText9");
        TextCredits10.text = Singleton<GameManager>.Instance.localization.getText("CreditsText10");
        TextCredits11.text = Singleton<GameManager>.Instance.localization.getText("CreditsText11");
        TextCredits12.text = Singleton<GameManager>.Instance.localization.getText("CreditsText12");
        TextCredits13.text = Singleton<GameManager>.Instance.localization.getText("CreditsText13");
        TextCredits14.text = Singleton<GameManager>.Instance.localization.getText("CreditsText14");
        TextCredits15.text = Singleton<GameManager>.Instance.localization.getText("CreditsText15");
        TextCredits16.text = Singleton<GameManager>.Instance.localization.getText("CreditsText16");
        TextCredits17.text = Singleton<GameManager>.Instance.localization.getText("CreditsText17");
        TextCredits18.text = Singleton<GameManager>.Instance.localization.getText("CreditsText18");
        TextCredits19.text = Singleton<GameManager>.Instance.localization.getText("CreditsText19");
        TextCredits20.text = Singleton<GameManager>.Instance.localization.getText("CreditsText20");
        TextCredits21.text = Singleton<GameManager>.Instance.localization.getText("CreditsText21");
        TextCredits22.text = Singleton<GameManager>.Instance.localization.getText("CreditsText22");
        TextCredits23.text = Singleton<GameManager>.Instance.localization.getText("CreditsText23");
        TextCredits24.text = Singleton<GameManager>.Instance.localization.getText("CreditsText24");
        ButtonCreditsText.text = Singleton<GameManager>.Instance.localization.getText("MapBack");

        // Moves the credits to local Y 2000 over 20 seconds at constant speed with no snapping. On
        // arrival the same branching runs as for a press, so a player who only waits reaches the
        // same ending.
        gameObject.transform.DOLocalMoveY(2000, 20, false).SetEase(Ease.Linear).OnComplete( () => {
            // If a press already opened the box, reaching the end loads Preloader immediately.
            if (!showWindow)
            {
                if (Singleton<GameManager>.Instance.gameCache.comicsID == 5)
                {
                    var window = popUpManager.ShowOnly("PanelMessageBox", false, null, Singleton<GameManager>.Instance.localization.getText("GameFinished"));
                    window.onHide = GotoPreloader;
                    showWindow = true;
                }
                else
                {
                    popUpManager.LoadScene("Preloader");
                }
            }
            else
            {
                popUpManager.LoadScene("Preloader");
            }
        } );
    }

    // Update is called once per frame
    void Update()
    {
        
	}
}
