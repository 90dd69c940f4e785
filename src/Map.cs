/*
 * Runs the episode map scene. On Start it plays the map music, creates the achievements manager,
 * sets up episode buttons 1 to 5, initializes the bottom panel and the booster manager, and shows
 * a pending map tutorial. BlockRaycast and UnBlockRaycast toggle an overlay that
 * EpisodeButton.showOpen uses to stop input during the unlock animation. OnDestroy disposes the
 * achievements manager so its global event listeners are removed when the map goes away.
 */
using System.Collections.Generic;
using Adic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;

public class Map: MonoBehaviour, IPointerDownHandler {

    [Inject]
    public PopUpManager popUpManager;
    
    
    [Inject]
    FactoryPanel factory;
    
    
    private void Awake()
    {
        this.Inject();
    }
	
    //Components
	public Image back;
	public List<EpisodeButton> episodeButtons;
	public MapBottomPanel mapBottomPanel;
	public GameObject rootForTutorial;
    public MapAchievementsManager mapAchievementsManager;
    public MapBoosterManager mapBoosterManager;
    /// <summary>
    /// An object whose activation blocks input to the map while it is shown.
    /// </summary>
    public GameObject blockRaycast;

    public GameObject cheatPanel;

    void Start()
    {
		

        init();
	}
	// Инициализация карты
	private void init()
	{

		Singleton<GameManager>.Instance._soundManager.playMusic(SoundManager.MUSIC_MAP);

		// A new manager is made each time the map starts and is disposed again in OnDestroy.
		mapAchievementsManager = new MapAchievementsManager();
		mapAchievementsManager.init(this);
        initEpisodeButton();
		mapBottomPanel.init();
		mapBoosterManager.init();
        checkTutorial();
	}

    public void BlockRaycast()
    {
        blockRaycast.SetActive(true);
    }

    public void UnBlockRaycast()
    {
        blockRaycast.SetActive(false);
    }


    private void checkTutorial()
	{
		List <UserTutorial> userTutorials = Singleton<GameManager>.Instance.User.userTutorials;

		if (userTutorials.Count > 0)
        {
            GameObject tutorial = getTutorial(userTutorials);
            if(tutorial != null)
            {
                tutorial.transform.SetParent(rootForTutorial.transform, false);
            }
			
            
		}
	}

    /// <summary>
    /// Picks the first map tutorial not yet run, marks it run and saves the profile before creating
    /// it, so a tutorial shows once. Tutorial id 3 first deactivates the BoosterGrayGor button. The
    /// prefab name is built from the id, so id 2 gives "TutorialMap2". Returns null when nothing is
    /// pending.
    /// </summary>
    private GameObject getTutorial( List <UserTutorial> userTutorials)
    {
        for (int i = 0;i < userTutorials.Count;i++)
        {
            if (userTutorials[i].type == TutorialType.Map && !userTutorials[i].run)
            {
                userTutorials[i].run = true;
                Singleton<GameManager>.Instance.profileManager.saveCurrentProfile();
			    if (userTutorials[i].id == 3)
                {
                    MapBoosterButton button = mapBoosterManager.getBoosterButton("BoosterGrayGor");
                    if (button != null)
                    {
                        button.offActivate();
                    }
                }
                return factory.CreateObject("TutorialMap" + userTutorials[i].id, null);
            }
        }
        return null;
    }

    // Генерации кнопок переходов на пирамиды
	private void initEpisodeButton()
    {
        
        // Episode IDs 1 to 5; each one is matched to its button by episodeID.
        for ( int i = 1;i < 6; i ++)
        {
            bool isOpen = Singleton<GameManager>.Instance.User.IsOpenEpisode(i);
            GameCache gameCache = Singleton<GameManager>.Instance.gameCache;
            // Right after a new episode unlock, the episode after gameCache.episode is set up
            // closed so showOpen can animate it open: with episode 2 finished, button 3 starts
            // closed and then plays the animation.
            if (gameCache.openNewEpisode && i == gameCache.episode + 1)
            {
                isOpen = false;
            }
            EpisodeButton button = episodeButtons.Find(x => x.episodeID == i);
            if (button != null)
            {
                button.init(isOpen);
            }
            if (gameCache.openNewEpisode && i == gameCache.episode + 1)
            {
                button.showOpen(this);
                // Clearing the flag stops the animation from playing again the next time the map
                // loads.
                gameCache.openNewEpisode = false;
            }
        }
        
	}


	public void onBoardClose(GameEvent e)
    {
    }

    private void onBoardInit(GameEvent e)
    {
		
    }

	public void onShowCheatPanel()
	{
		popUpManager.show("CheatPanel");
		
		
	}

    /// <summary>
    /// Any pointer press on the map makes the bottom panel show its play button.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        if (mapBottomPanel != null)
        {
            mapBottomPanel.showButtonPlay();
        }
    }

    private void OnDestroy()
    {
        if(mapAchievementsManager != null)
        {
            mapAchievementsManager.dispose();
        }
    }
}
