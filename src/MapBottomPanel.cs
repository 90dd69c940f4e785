/*
 * Controls the map's bottom bar. init writes the info line with the count from countOpenSacrofag
 * and the localized labels, and starts with Continue shown and Restore hidden. Booster buttons
 * switch between these two states through showButtonUpdate, showButtonRestore and showButtonPlay.
 * Continue starts the current episode in GameRoom; the other two handlers load Menu or Preloader.
 */
using Adic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class MapBottomPanel : MonoBehaviour
{
    [Inject]
    private PopUpManager popUpManager;

    public TMP_Text information;
    public TMP_Text buttonMenuText;
    public TMP_Text buttonContinueText;
    public TMP_Text buttonRestoreText;
    public GameObject buttonContinue;
    public GameObject buttonRestore;
    /// <summary>
    /// The text is cached in init so showButtonPlay can put back the same text without counting
    /// again.
    /// </summary>
    private string informationText;

    void Awake()
    {
        this.Inject();
    }

    public void init()
    {
        int countCompleteSacrofag = Singleton<GameManager>.Instance.User.countOpenSacrofag();
        LocalizationManager localization = Singleton<GameManager>.Instance.localization;
        // With a count of 4, the line is the localized "MapSarcofagInfo" text followed by " 4".
        informationText = localization.getText("MapSarcofagInfo") + " " + countCompleteSacrofag;
        information.text = informationText;
        buttonMenuText.text = localization.getText("MapMenu");
        buttonContinueText.text = localization.getText("MapContinue");
        buttonContinue.SetActive(true);
        buttonRestore.SetActive(false);
    }

    public void onClickShowShop()
    {
        popUpManager.LoadScene("Menu", true);
    }

    public void Quit()
    {
        popUpManager.LoadScene("Preloader", true);
    }

    /// <summary>
    /// Update and Restore share one button object and differ only in their label key.
    /// </summary>
    public void showButtonUpdate()
    {
        buttonRestoreText.text = Singleton<GameManager>.Instance.localization.getText("MapUpdate");
        buttonContinue.SetActive(false);
        buttonRestore.SetActive(true);
    }
    public void showButtonRestore()
    {
        buttonRestoreText.text = Singleton<GameManager>.Instance.localization.getText("MapRestore");
        buttonContinue.SetActive(false);
        buttonRestore.SetActive(true);
    }
    public void showButtonPlay()
    {
        information.text = informationText;
        buttonContinue.SetActive(true);
        buttonRestore.SetActive(false);
    }

    public void onContinue()
    {
        int episode = Singleton<GameManager>.Instance.User.getCurrentEpisode();
        Singleton<GameManager>.Instance.levelManager.CheckNewEpisode(episode);
        Singleton<GameManager>.Instance.gameCache.reset();
        // The episode is written after reset, so whatever reset clears, the cache ends up holding
        // this episode before GameRoom loads.
        Singleton<GameManager>.Instance.gameCache.episode = episode;
        popUpManager.LoadScene("GameRoom", true);
    }
}
