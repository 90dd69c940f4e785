/*
 * Central singleton that holds the game's managers and the global event dispatcher and drives
 * startup through load states. GoToState(Loading) runs init, which sets localization and loads the
 * profile list. initProfile then loads the current profile and, only on success, builds
 * achievements, sound, cursor and level data and sets isInit. Each frame, Update advances the
 * juggler and dispatches ENTER_FRAME. The class also runs the life-restore timer, broadcasting
 * TIMER_LIVE_TICK, and resolves the current level and its stars by game type, either "Level" or
 * "fair".
 */
using Adic;
using Assets.Resources.Scripts;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameManager : Singleton<GameManager>
{
	public static string LEVEL_TYPE = "Level";
	public static string FAIR_TYPE = "fair";
	public static string SERVER_URL;
	
    public AnimationManager _animationManager;
    
    public LoadState gameState;
    public bool TimerUpdateLive = false;
    private BaseLevel _CurrentLevel;

    public Juggler juggler;
    public int _Level = 0;
    public Board board;
    public Timer timer;
    public float time;
    public LocalizationManager localization;
	
	[Inject]
	public SoundManager _soundManager;
	public bool isInit;

	public EventDispatcher _GlobalEventDispatcher= new EventDispatcher();
	public LevelManager levelManager = new LevelManager();
	public TutorialController _tutorial;
    // current game type
    public string type;

    public Assets.Resources.Scripts.GameManager.ServerTime serverTime;
    public SaveState saver;

    public GameState state;
    public GameCache gameCache;

    public ProfileManager profileManager;

	public AchievementsManager achievementsManager;

    public GameManager()
    {
        type = LEVEL_TYPE;
        _GlobalEventDispatcher = new EventDispatcher();

		_tutorial = new TutorialController();
		juggler = new Juggler();
        gameCache = new GameCache();
    }

    private void Awake()
    {
        // Fills the [Inject] fields such as _soundManager before anything uses them.
        this.Inject();
        _animationManager = new AnimationManager();
    }

    public void init()
    {
        initLocalization();
        profileManager = new ProfileManager();
        profileManager.load();
    }

    public void initDefault()
    {
		initCursor();
    }

	public void initProfile()
	{
		this.Inject();
		// loadCurrentProfile returns false when the stored hash does not match, after deleting
		// that profile; then nothing below runs and isInit stays false.
		if(profileManager.loadCurrentProfile())
		{
			achievementsManager = new AchievementsManager();
			// AchievementsManager.init reads profileManager.profile, so it has to come after the
			// successful load above.
			achievementsManager.init();
			_soundManager.init();
			initCursor();
			levelManager.clear();
			levelManager.Load();
			levelManager.CheckNewEpisode(gameCache.episode);
			GameManager.Instance.gameState = LoadState.None;
			isInit = true;
		}
	}

	private void initCursor()
	{
		// Without a loaded profile the flag stays false and the custom software cursor from
		// Materials/Cursor is used.
		bool defaultType = false;
		if(profileManager.profile != null)
		{
			defaultType = profileManager.profile.options.SystemCursor;
		}
		
		if(defaultType)
				Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
		else
		{
			Texture2D texture = Resources.Load<Texture2D>("Materials/Cursor");
			Cursor.SetCursor(texture, Vector2.zero, CursorMode.ForceSoftware);
		}
	}
    
	public void changeGameMode(GameMode gameMode)
	{
		profileManager.changeGameMode(gameMode);
	}

    public UserData User
    {
        get { return profileManager.profile.userData; }
    }

    public void initLocalization()
    {
        localization = new LocalizationManager();
		// The language is always set to Russian, whatever the system language is.
		localization.setLocalization(SystemLanguage.Russian.ToString());
    }

    public void GoToState(LoadState state)
    {
        switch (state)
        {
            case LoadState.FBlogin:
                initAnalitics();
                
                serverTime = new Assets.Resources.Scripts.GameManager.ServerTime();
                break;
            case LoadState.ParseData:
                break;
            case LoadState.Loading:
            	init();
                break;
            case LoadState.Map:
                
                break;
            
        }

        // The state is stored after its case actions run, for every state, including those with no
        // action.
        gameState = state;

    }

    /// <summary>
    /// The timer ticks every 1000 ms. A new timer counts 1800 ticks. A positive remainingTicks sets the
    /// remaining ticks instead and must hold a whole number, because its text is parsed as an int.
    /// Otherwise the start time is stored in PlayerPrefs.
    /// </summary>
    public void StartTimerRestoreLife(double remainingTicks = 0)
    {
        // The timer and its listeners are created once; later calls reuse the same timer.
        if (timer == null)
        {
            timer = new Timer(1000, 0);
			timer.addEventListener(Timer.TIMER, timerHandler);
            timer.addEventListener(Timer.TIMER_COMPLETE, onTimerComplete);
            timer.repeatCount = Const.TimeLifeRestore;
        }

        // With no remainingTicks, an existing timer keeps its current repeatCount and only the
        // start time is recorded.
        if (remainingTicks > 0)
            timer.repeatCount = int.Parse(remainingTicks.ToString());
        else
        {
            int seconds = DateTimeUtil.GetNowSeconds();
            PlayerPrefs.SetInt("LifeRestoreTimerStart", seconds);
        }

        timer.start();
    }

    public void TimerRemove()
    {
        if (timer != null)
        {
			timer.removeEventListener(Timer.TIMER, timerHandler);
            timer.removeEventListener(Timer.TIMER_COMPLETE, onTimerComplete);
            timer.stop();
            timer = null;
        }
    }

    public void onTimerComplete(GameEvent _event)
    {
        // The timer is discarded on completion, so the next StartTimerRestoreLife builds a fresh
        // one with 1800 ticks.
        TimerRemove();
    }

    public void timerHandler(GameEvent _event)
    {
        var _timer = _event.target() as Timer;
        // Remaining ticks are repeatCount minus currentCount, for example 1800 − 100 = 1700;
        // DateTimeUtil formats this for the event payload.
        time = _timer.repeatCount - _timer.currentCount;
        _GlobalEventDispatcher.dispatchEventWith(GameEvents.TIMER_LIVE_TICK, false, DateTimeUtil.getTimerTime(time));
    }

    public void checkLoadEpisodeComplete()
    {
        checkNewUser();
        checkPayment();
        addNewsDialogs();
    }

    private void checkNewUser()
    {

    }

    private void startNewUser()
    {
    }

    private void checkPayment()
    {
    }

    private void initAnalitics()
    {
    }

    public void NextLevel()
    {
        // Only "Level" mode advances progress here; fair mode does nothing.
        if (type == LEVEL_TYPE)
        {
            User.NextLevel(gameCache, "Level");
        }
    }



    public void addNewsDialogs()
    {
    }

    public BaseLevel CurrentLevel()
    {
        if (type == LEVEL_TYPE)
        {

            return levelManager.GetLevel(gameCache.level);

        }
        else if (type == FAIR_TYPE)
        {

            return levelManager.GetFairLevel(gameCache.episode, gameCache.level);
        }
        // Any type other than the two known ones yields no level.
        return null;
    }

    public int GetStar(int level = 0)
    {
        BaseLevel _level = null;
        
        if (type == LEVEL_TYPE)
		{
			// A level of 0 means the level in gameCache; fair lookups always use the cached
			// episode.
			if(level == 0)
				_level = CurrentLevel();
			else
				_level = levelManager.GetLevel(level);

			if(_level == null)
				return 0;
			// The stored score is cast to int and the level converts it to stars; a missing level
			// or unknown type gives 0.
			int score = (int)User.GetScore(_level.LevelID);

            return _level.GetStar(score);
		}
        else if (type == FAIR_TYPE)
		{
			if(level == 0)
				_level = CurrentLevel();
			else
				_level = levelManager.GetFairLevel(gameCache.episode, level);
			
			if(_level == null)
				return 0;
			int score = (int)User.GetScore(_level.LevelID, _level.EpisodeID);
            return _level.GetStar(score);
        }
        
        return 0;
    }

    private void Update()
    {
        // Animations advance before ENTER_FRAME listeners run in the same frame.
        juggler.advanceTime(Time.deltaTime);
        _GlobalEventDispatcher.dispatchEventWith(GameEvents.ENTER_FRAME, false);
    }
}
