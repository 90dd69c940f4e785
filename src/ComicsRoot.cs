/*
 * Hosts a comic scene. Awake injects dependencies, and when GameManager is not yet initialized it
 * sets up a level-type game state on comic 5 first. Start builds the comic prefab named from
 * gameCache.comicsID under rootForComics and labels the buttons. Each pointer press advances the
 * comic, and once every frame is shown it calls skip. skip goes to the Credits scene after comic 5
 * and to the Map otherwise.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using TMPro;
using Adic;

public class ComicsRoot : MonoBehaviour, IPointerDownHandler
{
    [Inject] private FactoryPanel factory;
    public GameObject rootForComics;
    public TMP_Text ButtonSkipText;
    public TMP_Text ButtonNextText;
    public ComicsManager comicsManager;
    [Inject] private PopUpManager popUpManager;

    private void Awake()
    {
        this.Inject();
        if (!Singleton<GameManager>.Instance.isInit)
        {
            Singleton<GameManager>.Instance.type = GameManager.LEVEL_TYPE;
            Singleton<GameManager>.Instance.gameCache.episode = 1;
            Singleton<GameManager>.Instance.gameCache.level = 20;
            Singleton<GameManager>.Instance.gameCache.comicsID = 5;
            Singleton<GameManager>.Instance.init();
            Singleton<GameManager>.Instance.initProfile();
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        int comicsID = Singleton<GameManager>.Instance.gameCache.comicsID;
        // Comic ID 2 gives the prefab name Comics2.
        GameObject comics = factory.CreateObject("Comics"+ comicsID, null);
        comics.transform.SetParent(rootForComics.transform, false);
        comicsManager = comics.GetComponent<ComicsManager>();

        ButtonSkipText.text = Singleton<GameManager>.Instance.localization.getText("Skip");
        ButtonNextText.text = Singleton<GameManager>.Instance.localization.getText("WinLevelNext");
    }
    public void skip()
    {

        if (Singleton<GameManager>.Instance.gameCache.comicsID == 5)
        {
            Singleton<GameManager>.Instance.state = GameState.Map;
            popUpManager.LoadScene("Credits");
        }
        else {
            Singleton<GameManager>.Instance.state = GameState.Map;
            popUpManager.LoadScene("Map");
        }
    }

    public void next()
    {
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        // If the prefab has no ComicsManager, every press goes straight to skip.
        if (comicsManager != null && !comicsManager.last)
        {
            comicsManager.nextTween();
        }
        else
        {
            skip();
        }
    }


}
