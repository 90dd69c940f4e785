/*
 * Builds, runs and tears down one playable grid of swappable gems for the current level, and
 * drives its move cycle. Loading (init, onAddedToStage) resets any previous board, then creates
 * the managers, layers, grid cells, pieces, borders, spawners, collectors and UI panels in a fixed
 * order. The gameplay loop is a string state machine in the CurrentStateBoard setter, advanced
 * each time the animation manager reports COMPLETE: swap, check matches, then drop and fill
 * repeatedly until nothing moves, then check matches again and finally report MOVE_COMPLETE.
 * gemArray and baseLayerObjects are the shared grid state that the helper managers read and write
 * through this class. Hint flashing, board shake, goal-collection flights and win, tutorial and
 * shuffle handling hang off the same event dispatchers.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using TMPro;
using DG.Tweening;
using Adic;

/// <summary>
/// Scene component that owns the grid. Most fields are public so the helper managers built in
/// initListeners, which each receive this board, can reach the shared state directly.
/// </summary>
public class Board : MonoBehaviour
{
    /// <summary>
    /// These four are filled by this.Inject() in Awake, so they are null before Awake has run.
    /// </summary>
    [Inject]
    public FactoryPanel factory;

    [Inject]
    public GameObjectFactory factoryGameObject;

    [Inject]
    public PopUpManager popUpManager;

    [Inject]
    public SpriteAtlasCollection spriteCollection;

    /// <summary>
    /// Indexed [row, col] with Height rows and Width columns, as sized in CreateGrids; a cell with
    /// no level grid entry stays null.
    /// </summary>
    public GridElement[,] gemArray;

    public GameObject LayerPrefab;
    public GameObject ElementLayers;
    public GameObject GridLayer;
    public GameObject CollectorLayer;
    public GameObject BorderLayer;
    public GameObject GameUILayer;
    public GameObject EffectContainer;
    public GameObject EffectContainerFront;
    public GameObject GameUI;

    public EventDispatcher eventDispatcher = new EventDispatcher();


    /// <summary>
    /// Both lists hold flat cell keys of the form row * width + col, which getRowColByKey turns
    /// back into a row and column; resetBoard clears them before every reload.
    /// </summary>
    public List<int> spawnerPoint = new List<int>();
    public List<int> collector = new List<int>();

    public BaseLevel CurrentLevel;
    public SettingsButton buttonSetting;

    public List<Portal> _portals = new List<Portal>();

    public GameManager gameManager;

    /// <summary>
    /// Backing field for CurrentStateBoard. Writing it directly skips the actions the property
    /// setter runs.
    /// </summary>
    public string _CurrentStateBoard;

    /// <summary>
    /// Recreated empty in initListeners on every level load; addOneObjectsToExplode pushes into it.
    /// </summary>
    public Queue<BaseGemObject> destructionQueue;

    public SelectorManager _selectorManager;
    public MatchManager _matchManager;
    private DropManager _dropManager;
    public PostManager _postManager;
    public LimitManager _limitManager;
    public BossManager bossManager;

    public StaticticsLevel statisticsLevel;
    public CloneBlockerManager _cloneManager;
    public BoardAchievementsManager boardAchievementsManager;

    public AnimationManager _animationManager;

    public bool tutorial;

    public BaseGemObject SelectedGem1;
    public BaseGemObject SelectedGem2;

    /// <summary>
    /// Vector3.zero means "not yet captured". It is never set back to zero, so every later shake
    /// returns to the first captured position.
    /// </summary>
    private Vector3 shakeBasePosition = Vector3.zero;

    /// <summary>
    /// Counts successful SwapComplete matches within one move and goes back to zero in
    /// completeMove.
    /// </summary>
    private int _matchTier;

    public ShuffleManager _shuffleManager;
    /// <summary>
    /// True while onNoMoreMoves is shuffling; DetrmineBoardState treats it as busy so no hint
    /// flashes mid-shuffle.
    /// </summary>
    public bool ShuffleFlag;

    public UpManager _upManager;
    public DropDownManager _dropDownManager;

    /// <summary>
    /// Created in initListeners and set to null by RemoveListener, which is why onAnimateComplete
    /// checks it before restarting.
    /// </summary>
    public Timer hintTimer;
    public List<BaseGemObject> hintArray = new List<BaseGemObject>();

    /// <summary>
    /// Same [row, col] shape as gemArray; each entry is the container that holds that cell's grid
    /// element, piece and overlays.
    /// </summary>
    public BaseLayerObject[,] baseLayerObjects;
    public GameObject prefabBaseLayerObject;
    public GameObject offset;

    /// <summary>
    /// Created at most once per board by InitLevelType and InitUserType, and never destroyed by
    /// resetBoard, so they carry over when a bonus run reloads the next level.
    /// </summary>
    private GameObject PanelGoalGameObject;
    private GameObject PanelBoosterGameObject;
    private GameObject PanelTimerGameObject;
    private GameObject PanelBossGameObject;
    private GameObject PanelBonusGameObject;

    public PanelGoals PanelGoals;
    public BoosterPanel PanelBoosters;
    public PanelBoss PanelBoss;
    public PanelTimer PanelTimer;
    public PanelBonus PanelBonus;

    /// <summary>
    /// Grid pixel size, Width and Height times Const.GridSize. It is set in onAddedToStage before
    /// InitLayer uses it to size the layers.
    /// </summary>
    public Vector3 gridSizeLayer;

    /// <summary>
    /// Width and Height read straight from CurrentLevel, so they are only valid once
    /// loadCurrentLevel has returned a level.
    /// </summary>
    public int Width
    {
        get
        {
            return CurrentLevel.Width;
        }
    }
    public int Height
    {
        get
        {
            return CurrentLevel.Height;
        }
    }

    /// <summary>
    /// Set by the BOOSTER_USED event and cleared on BOOSTER_USED_COMPLETE; while it is set,
    /// DetrmineBoardState reports the board as busy.
    /// </summary>
    public bool BoosterUsed;
    public GameObject ButtonSettingsPrefab;

    public GameMode gameMode;

    public string LevelType;

    public AnimationSplash splashAnimation;

    /// <summary>
    /// Injection and the GameManager lookup happen in Awake, so both are ready before Start calls
    /// init.
    /// </summary>
    private void Awake()
    {
        this.Inject();
        gameManager = GameManager.Instance;
    }

    /// <summary>
    /// showBoard is raised before init so that hints stay blocked for the whole intro animation.
    /// </summary>
    private void Start()
    {
        showBoard = true;
        gameObject.SetActive(true);
        init();
    }

    /// <summary>
    /// The board is registered with GameManager and the animation manager before the level loads,
    /// so anything those managers do during setup already sees this board.
    /// </summary>
    public void init()
    {
        gameManager.board = this;
        gameManager._animationManager.init(this);
        gameManager._soundManager.ClearCurrentSound();

        CurrentLevel = loadCurrentLevel();

        onAddedToStage();
    }

    /// <summary>
    /// True from load until onShowBoard finishes the intro; while it is set, DetrmineBoardState
    /// reports busy.
    /// </summary>
    public bool showBoard;

    /// <summary>
    /// Full load of the current level; WinAnim also calls it to move to the next bonus level. The
    /// order matters: teardown first, then managers, then layers, then cells, then the pieces that
    /// live in those cells, then the UI that reads the pieces.
    /// </summary>
    public void onAddedToStage()
    {
        showBoard = true;
        if (CurrentLevel == null)
        {
            Debug.Log("Error load current level");
        }

        // Destroys the previous level's cells, pieces and layers and removes its listeners, so a
        // reload never leaves two sets alive.
        resetBoard();

        gameManager._GlobalEventDispatcher.dispatchEventWith(GameEvents.BOARD_INIT);
        gameManager.profileManager.saveCurrentProfile();

        // Both coordinates are scaled by the same Const.GridSize, so a level 8 cells wide and 6
        // high gives 8·GridSize by 6·GridSize.
        gridSizeLayer = new Vector2(CurrentLevel.Width * Const.GridSize, CurrentLevel.Height * Const.GridSize);
        Vector3 offsetLevel = offset.transform.localPosition;
        // Puts the grid origin at the top-left corner of a grid centred on the offset object:
        // OffsetX is half the grid width to the left of it and OffsetY is half the grid height
        // above it. For 8 columns, OffsetX = offset.x − 4·GridSize.
        Const.OffsetX = offsetLevel.x - (gridSizeLayer.x) / 2;
        Const.OffsetY = offset.transform.localPosition.y + gridSizeLayer.y / 2;

        // initListeners must come before createGameObject, because DropElement placement asks
        // _dropDownManager for an id.
        initListeners();
        ColorManager.ResetRandomColor(CurrentLevel.ColorsWeight);
        // InitLayer creates GridLayer and ElementLayers, which CreateGrids and createGameObject
        // parent their nodes under, so it has to run first.
        InitLayer();
        CreateGrids();
        InitLevelLayer();
        // Runs after InitLevelLayer, so overlay layers are attached to cells before the base
        // pieces are placed.
        createGameObject();
        CreateBorder();
        UpdateNeighbor();

        // The collectors, spawners and level type are set up after the grid exists; InitLevelType
        // and InitUserType only create panel objects, and InitUI then initialises whichever exist.
        InitCollector();
        InitSpawner();
        InitLevelType();
        InitUserType();
        InitUI();

        // ShowBoard only schedules tweens with at least one second of delay, so the recolouring
        // just below finishes before anything becomes visible.
        ShowBoard();

        // Recolours any starting matches so the level does not open with ready-made combinations.
        replaceOfMatchCombination();
    }

    /// <summary>
    /// Null outside a bonus run. During a run it holds the bonus level ids not yet played.
    /// </summary>
    public Queue<int> queueBonusLevel;

    /// <summary>
    /// Chooses the level by three paths: the next id from a running bonus queue; a new bonus run,
    /// which queues every bonus level of the episode and takes the first; or the regular current
    /// level. For an episode with bonus levels a, b and c, the first load returns a and leaves b
    /// and c queued.
    /// </summary>
    public BaseLevel loadCurrentLevel()
    {
        BaseLevel level = null;
        if (queueBonusLevel != null)
        {
            // When the queue yields a level, its id is copied into gameCache.level so later
            // progress checks use the bonus level's id.
            level = GameManager.Instance.levelManager.GetBonusLevel(queueBonusLevel.Dequeue(), gameManager.gameCache.episode);
            if (level != null)
            {
                gameManager.gameCache.level = level.LevelID;
            }
        }
        else if (gameManager.gameCache.type == BaseLevel.TYPE_BONUS)
        {
            // Queue ids in the order getBonusLevels returns them; that order is the play order of
            // the run.
            queueBonusLevel = new Queue<int>();
            List<BaseLevel> levels = GameManager.Instance.levelManager.getBonusLevels(gameManager.gameCache.episode);

            foreach (BaseLevel bonus in levels)
            {
                queueBonusLevel.Enqueue(bonus.LevelID);
            }
            level = GameManager.Instance.levelManager.GetBonusLevel(queueBonusLevel.Dequeue(), gameManager.gameCache.episode);
        }
        else
        {
            // Any cache type other than bonus falls through to the regular level.
            level = GameManager.Instance.CurrentLevel();
        }
        return level;
    }

    /// <summary>
    /// Maps the profile's mode onto gameMode and tells the limit manager about the mode. Only
    /// Expert builds the timer panel, and only once per board.
    /// </summary>
    private void InitUserType()
    {
        if (gameManager.profileManager.profile.UserModeGame == GameMode.Casual)
        {
            gameMode = GameMode.Casual;
        }
        else if (gameManager.profileManager.profile.UserModeGame == GameMode.Expert)
        {
            gameMode = GameMode.Expert;
            if (PanelTimerGameObject == null)
            {
                PanelTimerGameObject = factory.CreateObject("PanelTimer", null);
                PanelTimerGameObject.transform.SetParent(GameUI.transform, false);
            }
            _limitManager.onExpertMode();
        }
        else if (gameManager.profileManager.profile.UserModeGame == GameMode.Relax)
        {
            gameMode = GameMode.Relax;
            _limitManager.onRelaxMode();
        }
    }

    /// <summary>
    /// Used to ask whether more bonus levels remain; it reads queueBonusLevel, which is set only
    /// during a bonus run.
    /// </summary>
    public bool NotEmptyQueueBonusLevel()
    {
        return queueBonusLevel.Count > 0;
    }


    /// <summary>
    /// Builds the panel matching the level type and starts that type's music. The music call sits
    /// inside the creation check, so it plays only when the panel is first made, not again on a
    /// bonus reload.
    /// </summary>
    private void InitLevelType()
    {
        if (CurrentLevel.type == BaseLevel.TYPE_BOSS)
        {
            LevelType = BaseLevel.TYPE_BOSS;

            if (PanelBossGameObject == null)
            {
                PanelBossGameObject = factory.CreateObject("PanelBoss", null);
                PanelBossGameObject.transform.SetParent(this.GameUI.transform, false);
                GameManager.Instance._soundManager.playMusic(SoundManager.MUSIC_INGAME_BOSS);
            }
        }
        else if (CurrentLevel.type == BaseLevel.TYPE_STANDART)
        {
            LevelType = BaseLevel.TYPE_STANDART;

            if (PanelGoalGameObject == null)
            {
                PanelGoalGameObject = factory.CreateObject("PanelGoals", null);
                PanelGoalGameObject.transform.SetParent(this.GameUI.transform, false);
                GameManager.Instance._soundManager.playMusic(SoundManager.MUSIC_INGAME);
            }
        }
        else if (CurrentLevel.type == BaseLevel.TYPE_BONUS)
        {
            LevelType = BaseLevel.TYPE_BONUS;

            if (PanelBonusGameObject == null)
            {
                PanelBonusGameObject = factory.CreateObject("PanelBonus", null);
                PanelBonusGameObject.transform.SetParent(this.GameUI.transform, false);
                GameManager.Instance._soundManager.playMusic(SoundManager.MUSIC_INGAME);
            }
        }

        // Bonus levels get no booster panel; boss and standard levels do.
        if (CurrentLevel.type != BaseLevel.TYPE_BONUS)
        {
            if (PanelBoosterGameObject == null)
            {
                PanelBoosterGameObject = factory.CreateObject("PanelBoosters", null);
                PanelBoosterGameObject.transform.SetParent(this.GameUI.transform, false);
            }
        }
        // Writes the resolved type back to the cache so loadCurrentLevel and later code see it. If
        // the level type matches none of the three branches, LevelType keeps the cache value set
        // in initListeners.
        gameManager.gameCache.type = LevelType;
    }

    /// <summary>
    /// Runs on each load. It creates fresh manager instances, each holding this board, and
    /// subscribes the board's handlers, which RemoveListener later unsubscribes.
    /// </summary>
    void initListeners()
    {
        // A new queue per load, so nothing pending from the previous level is carried over.
        destructionQueue = new Queue<BaseGemObject>();

        tutorial = GameManager.Instance._tutorial.isLevelTutorial(CurrentLevel.LevelID);

        GameManager.Instance._GlobalEventDispatcher.addEventListener(GameEvents.TUTOR_FINISH, onFinishTutor);

        gameMode = gameManager.profileManager.profile.UserModeGame;

        LevelType = gameManager.gameCache.type;

        _animationManager = GameManager.Instance._animationManager;
        _animationManager.eventDispatcher.addEventListener(GameEvents.COMPLETE, onAnimateComplete);
        eventDispatcher.addEventListener(BoardEvent.NO_MORE_MOVES, onNoMoreMoves);

        eventDispatcher.addEventListener(GameEvents.WIN_LEVEL, WinLevelFunction);

        eventDispatcher.addEventListener(GameEvents.BOOSTER_USED_COMPLETE, onBoosterUsedComplete);
        eventDispatcher.addEventListener(GameEvents.BOOSTER_USED, onBoosterUsed);

        eventDispatcher.addEventListener(BoardEvent.UPDATE_GOALS, onUpdateGoals);

        // The managers are created only after LevelType and gameMode are set, so their
        // constructors and init calls can read them from the board.
        _matchManager = new MatchManager(this);
        _dropManager = new DropManager(this);
        _postManager = new PostManager(this);
        _postManager.reset();
        _shuffleManager = new ShuffleManager(this);

        _cloneManager = new CloneBlockerManager(this);
        _upManager = new UpManager(this);
        _dropDownManager = new DropDownManager(this);
        _limitManager = new LimitManager(this);
        _limitManager.init();

        statisticsLevel = new StaticticsLevel();
        statisticsLevel.init(this);

        boardAchievementsManager = new BoardAchievementsManager();
        boardAchievementsManager.init(this);

        // Starts the hint countdown; onTimerHintComplete flashes hintArray when it fires and
        // onAnimateComplete restarts it after every animation.
        hintTimer = new Timer(5000, 1);
        hintTimer.addEventListener(Timer.TIMER_COMPLETE, onTimerHintComplete);
        hintTimer.start();
    }

    /// <summary>
    /// frames is the shake length. The base position is captured only on the first shake,
    /// so a shake started mid-shake returns to the true rest position.
    /// </summary>
    public void shake(int frames)
    {
        if (shakeBasePosition == Vector3.zero)
        {
            shakeBasePosition = this.transform.localPosition;
        }

        // Removing before adding keeps a single subscription when a shake starts while one is
        // already running.
        GameManager.Instance._GlobalEventDispatcher.removeEventListener(GameEvents.ENTER_FRAME, onEnterFrame);
        GameManager.Instance._GlobalEventDispatcher.addEventListener(GameEvents.ENTER_FRAME, onEnterFrame);

        // A new shake restarts the count; the rest position captured earlier is kept.
        shakeCount = 0;
        shakeCountMax = frames;
    }

    private int shakeCount;
    private int shakeCountMax;

    /// <summary>
    /// Called once per ENTER_FRAME event while a shake runs; it jitters the board on even frames
    /// and restores it when the count reaches the limit.
    /// </summary>
    private void onEnterFrame(GameEvent e)
    {
        shakeCount++;

        if (shakeCount % 2 == 0)
        { //every two frame
            // Random.Range(0, 1) * 30 − 5 gives an offset from −5 to 25 on each axis, so the
            // jitter leans right and up from the rest position.
            float x= shakeBasePosition.x + UnityEngine.Random.Range(0f, 1f) * 30 - 5;
            float y = shakeBasePosition.y + UnityEngine.Random.Range(0f, 1f) * 30 - 5;
            this.transform.localPosition = new Vector3(x, y);
        }

        // With frames = 10 the board jumps on frames 2, 4, 6 and 8, and on frame 10 it returns to
        // rest and unsubscribes.
        if (shakeCount >= shakeCountMax)
        {
            this.transform.localPosition = new Vector3(shakeBasePosition.x, shakeBasePosition.y);
            stopShake();
        }
    }

    /// <summary>
    /// Also safe to call when no shake is running: it puts the board back at the captured position
    /// and unsubscribes.
    /// </summary>
    public void stopShake()
    {
        shakeCount = 0;
        shakeCountMax = 0;
        this.transform.localPosition = new Vector3(shakeBasePosition.x, shakeBasePosition.y);
        GameManager.Instance._GlobalEventDispatcher.removeEventListener(GameEvents.ENTER_FRAME, onEnterFrame);
    }

    /// <summary>
    /// Intro animation. Each cell fades in and pulses to 1.2 scale and back, with a delay of 1 +
    /// 0.1·row seconds, so row 0 starts at 1.0 s and row 5 at 1.5 s.
    /// </summary>
    private void ShowBoard()
    {
        for (int i = 0; i < baseLayerObjects.GetLength(0); i++)
        {
            for (int j = 0; j < baseLayerObjects.GetLength(1); j++)
            {
                // Columns in a row share the same delay, so the board appears one row at a time
                // from the top down.
                setAlphaShowBoard(baseLayerObjects[i, j], 0.1f * i + 1);
                baseLayerObjects[i, j].transform.DOScale(new Vector3(1.2f, 1.2f, 1.2f), 0.15f).SetDelay(0.1f * i + 1).SetLoops(2, LoopType.Yoyo);
            }
        }
        // onShowBoard runs at a fixed 2.5 s, whatever the number of rows, and unlocks play.
        DOVirtual.DelayedCall(2.5f, onShowBoard);
    }

    /// <summary>
    /// Ends the intro. Bonus levels show their banner, then the tutorial check runs and setting
    /// DROP_AND_FILL starts the first drop and fill cycle.
    /// </summary>
    private void onShowBoard()
    {
        if (LevelType == BaseLevel.TYPE_BONUS)
        {
            int levelId = CurrentLevel.LevelID;
            // Only the first bonus level also shows the BonusLevel banner, and its progress text
            // follows 2.5 s later so the two do not overlap.
            if (levelId == 1)
            {
                PopUpImage popup = factory.create<PopUpImage>("PopUpImage", EffectContainerFront.transform);
                popup.transform.localPosition = offset.transform.localPosition;
                popup.transform.localScale = new Vector3(1f, 1f, 1f);
                popup.init("BaseGemObject", "BonusLevel", gameManager.localization.currentLanguage);
                popup.show();
                DOVirtual.DelayedCall(2.5f, showBonusLevelText);
            }
            else
            {
                showBonusLevelText();
            }

        }

        // showBoard is lowered last, so hints stay blocked until the state machine has been
        // started.
        checkTutorial();
        CurrentStateBoard = Board.DROP_AND_FILL;
        showBoard = false;
    }

    /// <summary>
    /// Shows a localized progress image whose key is the level id followed by "of3", so bonus level
    /// 2 uses the key "2of3".
    /// </summary>
    public void showBonusLevelText()
    {
        int levelId = CurrentLevel.LevelID;
        PopUpImage popup = factory.create<PopUpImage>("PopUpImage", EffectContainerFront.transform);
        popup.transform.localPosition = offset.transform.localPosition;
        popup.transform.localScale = new Vector3(1f, 1f, 1f);
        popup.init("BaseGemObject", levelId + "of3", gameManager.localization.currentLanguage);
        popup.show();
    }


    /// <summary>
    /// Tweens the CanvasGroup alpha to 1 over 0.3 s after the given delay, then lets the cell
    /// container re-parent itself through changeParent.
    /// </summary>
    private void setAlphaShowBoard(BaseLayerObject baseLayerObject, float delay)
    {
        CanvasGroup canvas = baseLayerObject.GetComponent<CanvasGroup>();
        DOTween.To(() => { return canvas.alpha; }, x => { canvas.alpha = x; }, 1, 0.3f).SetDelay(delay).OnComplete(()=> { baseLayerObject.changeParent(); });
    }

    /// <summary>
    /// Bonus levels never run a tutorial. Otherwise the tutorial loads only if the level is
    /// flagged, this level has been started fewer than 100 times, and the game is in level mode;
    /// any other case clears the flag.
    /// </summary>
    public void checkTutorial()
    {
        if (LevelType == BaseLevel.TYPE_BONUS)
        {
            tutorial = false;
            return;
        }
        int startCount = gameManager.User.levelProgress.getCountStartLevel(gameManager.gameCache.level);
        // BOARD_PAUSE is sent before the tutor loads; onFinishTutor sends BOARD_REMOVE_PAUSE when
        // TUTOR_FINISH arrives.
        if (tutorial && startCount < 100 && GameManager.Instance.type == GameManager.LEVEL_TYPE)
        {
            eventDispatcher.dispatchEventWith(BoardEvent.BOARD_PAUSE);
            GameManager.Instance._tutorial.LoadTutor(CurrentLevel.LevelID);
        }
        else
        {
            tutorial = false;
        }
    }


    /// <summary>
    /// Turns one random plain gem into a piece of ComboType with the same colour; a null ComboType
    /// does nothing.
    /// </summary>
    public void CreatePreBoost(string ComboType)
    {
        if (ComboType != null)
        {
            List<BaseGemObject> ObjectBoost = SelectCountGem(1);
            foreach (BaseGemObject item in ObjectBoost)
            {
                int row = item.row;
                int col = item.col;

                // Colour comes from the gem being replaced, so the pre-boost piece keeps that
                // cell's colour.
                GameObjectFactoryData data = new GameObjectFactoryData(row, col, ComboType, gemArray[row, col].baseObject.color, null);
                BaseGemObject Gem = SelectBaseGem(data);
                ObjectReplacement(gemArray[row, col].baseObject, Gem);
                if (Gem != null)
                {
                    baseLayerObjects[row, col].addElement(Gem.gameObject);
                }
            }
        }
    }
    /// <summary>
    /// Returns up to count randomly chosen plain "Gem" pieces; combos, blockers and empty cells are
    /// skipped.
    /// </summary>
    public List<BaseGemObject> SelectCountGem(int count)
    {   
        List<BaseGemObject> ReturnObjectBoost = new List<BaseGemObject>();
        foreach (GridElement value in gemArray)
        {
            BaseGemObject item = value.baseObject;
            if (item && item.Type == "Gem")
            {
                ReturnObjectBoost.Add(value.baseObject);
            }
        }
        ReturnObjectBoost = ObjectUtil.Shuffle(ReturnObjectBoost, false);
        // Trims only when there are more candidates than requested; asking for 5 with 3 available
        // returns all 3, and a count of 0 returns an empty list.
        if (count < ReturnObjectBoost.Count)
            ReturnObjectBoost.RemoveRange(count, ReturnObjectBoost.Count - count);
        return ReturnObjectBoost;
    }

    /// <summary>
    /// Same selection as SelectCountGem, but also skips gems whose isLiana is set.
    /// </summary>
    public List<BaseGemObject> SelectCountGemNotLiana(int count)
    {
        List<BaseGemObject> ReturnObjectBoost = new List<BaseGemObject>();
        foreach (GridElement value in gemArray)
        {
            BaseGemObject item = value.baseObject;
            if (item && item.Type == "Gem" && !item.isLiana)
            {
                ReturnObjectBoost.Add(value.baseObject);
            }
        }
        ReturnObjectBoost = ObjectUtil.Shuffle(ReturnObjectBoost, false);
        if (count < ReturnObjectBoost.Count)
            ReturnObjectBoost.RemoveRange(count, ReturnObjectBoost.Count - count);
        return ReturnObjectBoost;
    }

    /// <summary>
    /// Hides the board and the goals, boosters and timer panels; the boss and bonus panels are left
    /// as they are.
    /// </summary>
    public void UIActive()
    {
        gameObject.SetActive(false);
        if (PanelGoals) PanelGoals.gameObject.SetActive(false);
        if (PanelBoosters) PanelBoosters.gameObject.SetActive(false);
        if (PanelTimer) PanelTimer.gameObject.SetActive(false);
    }

    /// <summary>
    /// Hides the board first, then unsubscribes every listener so no game event reaches it after
    /// leaving.
    /// </summary>
    public void exitLevel()
    {
        UIActive();
        RemoveListener();
    }

    /// <summary>
    /// Creates six layers from one prefab. The grid-sized ones hold cells, pieces, borders and
    /// collect sprites; the two effect layers take the board's full size.
    /// </summary>
    public void InitLayer()
    {
        ElementLayers = Instantiate(LayerPrefab, new Vector3(0, 0, 0), Quaternion.identity);

        GridLayer = Instantiate(LayerPrefab, new Vector3(0, 0, 0), Quaternion.identity);
        EffectContainer = Instantiate(LayerPrefab, new Vector3(0, 0, 0), Quaternion.identity);

        CollectorLayer = Instantiate(LayerPrefab, new Vector3(0, 0, 0), Quaternion.identity);
        BorderLayer = Instantiate(LayerPrefab, new Vector3(0, 0, 0), Quaternion.identity);
        EffectContainerFront = Instantiate(LayerPrefab, new Vector3(0, 0, 0), Quaternion.identity);

        // gridSizeLayer must already be set here; onAddedToStage computes it before this call.
        GridLayer.GetComponent<RectTransform>().sizeDelta = gridSizeLayer;
        CollectorLayer.GetComponent<RectTransform>().sizeDelta = gridSizeLayer;
        ElementLayers.GetComponent<RectTransform>().sizeDelta = gridSizeLayer;
        BorderLayer.GetComponent<RectTransform>().sizeDelta = gridSizeLayer;
        EffectContainer.GetComponent<RectTransform>().sizeDelta = gameObject.GetComponent<RectTransform>().sizeDelta;
        EffectContainerFront.GetComponent<RectTransform>().sizeDelta = gameObject.GetComponent<RectTransform>().sizeDelta;

        // Later siblings draw on top in UI, so grid, pieces and borders come first, then GameUI is
        // moved to the end, and the collector and both effect layers are added after it and draw
        // above GameUI.
        GridLayer.transform.SetParent(gameObject.transform, false);
        ElementLayers.transform.SetParent(gameObject.transform, false);
        BorderLayer.transform.SetParent(gameObject.transform, false);
        GameUI.transform.SetParent(gameObject.transform, false);
        GameUI.transform.SetAsLastSibling();
        CollectorLayer.transform.SetParent(gameObject.transform, false);
        EffectContainer.transform.SetParent(gameObject.transform, false);
        EffectContainerFront.transform.SetParent(gameObject.transform, false);
    }

    /// <summary>
    /// Initialises only the panels InitLevelType and InitUserType created for this level and shows
    /// them, then builds the selector under CollectorLayer.
    /// </summary>
    public void InitUI()
    {
        if (PanelGoalGameObject != null)
        {
            PanelGoals = PanelGoalGameObject.GetComponent<PanelGoals>();
            PanelGoals.init(this);
            PanelGoals.gameObject.SetActive(true);
        }
        if (PanelBossGameObject != null)
        {
            PanelBoss = PanelBossGameObject.GetComponent<PanelBoss>();
            PanelBoss.init(this);
            PanelBoss.gameObject.SetActive(true);
        }
        if (PanelBoosterGameObject != null)
        {
            PanelBoosters = PanelBoosterGameObject.GetComponent<BoosterPanel>();
            PanelBoosters.init(this);
            PanelBoosters.gameObject.SetActive(true);
        }

        if (PanelBonusGameObject != null)
        {
            PanelBonus = PanelBonusGameObject.GetComponent<PanelBonus>();
            PanelBonus.init(this);
            PanelBonus.gameObject.SetActive(true);
        }

        if (PanelTimerGameObject)
        {
            PanelTimer = PanelTimerGameObject.GetComponent<PanelTimer>();
            PanelTimer.init(this);
            PanelTimer.gameObject.SetActive(true);
        }

        // A new selector is created on each load and parented to CollectorLayer, which is rebuilt
        // each load too.
        GameObject _Node = factory.CreateObject("SelectorManager", null);
        _selectorManager = _Node.GetComponent<SelectorManager>();
        _selectorManager.init(this);
        _Node.transform.SetParent(CollectorLayer.transform, false);
    }

    /// <summary>
    /// Both arrays are allocated at full size, but only cells listed in the level grid are filled;
    /// unlisted positions stay null.
    /// </summary>
    void CreateGrids()
    {
        gemArray = new GridElement[CurrentLevel.Height, CurrentLevel.Width];
        baseLayerObjects = new BaseLayerObject[CurrentLevel.Height, CurrentLevel.Width];
        foreach (KeyValuePair<string, Grid> item in CurrentLevel.grid)
        {
            CreateGrid(item.Value);
        }
    }

    /// <summary>
    /// Records each collector key and marks its cell; a key whose cell was never created would fail
    /// at the gemArray lookup.
    /// </summary>
    void InitCollector()
    {
        foreach (int point in CurrentLevel.collector)
        {
            collector.Add(point);
            RowColPoint rowcol = getRowColByKey(point);
            gemArray[rowcol.row, rowcol.col].AddCollector();
        }
    }

    /// <summary>
    /// Only records the spawn keys; this method does not touch any cell.
    /// </summary>
    void InitSpawner()
    {
        foreach (int point in CurrentLevel.spawnPoint)
        {
            spawnerPoint.Add(point);
        }
    }

    /// <summary>
    /// Turns each visible cell's neighbourhood into border pieces, in the order getTypeBorder
    /// listed them. The four isInner...Neighbour cases only set flags on the Border and draw
    /// nothing here.
    /// </summary>
    void CreateBorder()
    {
        for (int i = 0; i < CurrentLevel.GetGridHeigth(); i++)
        {
            for (int j = 0; j < CurrentLevel.GetGridWidth(); j++)
            {
                if (gemArray[i, j] != null && !gemArray[i, j].invisible())
                {
                    List<int> borderType = getTypeBorder(i, j);

                    foreach (int item in borderType)
                    {
                        Border _border = gemArray[i, j].border;
                        switch (item)
                        {
                            case Border.TopLeft:
                                _border.ShowTopLeft();
                                break;
                            case Border.TopRight:
                                _border.ShowTopRight();
                                break;
                            case Border.BottomRight:
                                _border.ShowBottomRight();
                                break;
                            case Border.BottomLeft:
                                _border.ShowBottomLeft();
                                break;
                            case Border.verticalLeft:
                                _border.ShowLeft();
                                break;

                            case Border.horizontalTop:
                                _border.ShowTop();
                                break;

                            case Border.verticalRight:
                                _border.ShowRight();
                                break;
                            case Border.horizontalBottom:
                                _border.ShowBottom();
                                break;

                            case Border.InnerTopLeftCorner:
                                _border.InnerTopLeft();
                                break;
                            case Border.InnerTopRightCorner:
                                _border.InnerTopRight();
                                break;
                            case Border.InnerBottomLeftCorner:
                                _border.InnerBottomLeft();
                                break;
                            case Border.InnerBottomRightCorner:
                                _border.InnerBottomRight();
                                break;
                            case Border.isInnerBottomRightNeighbour:
                                _border.isInnerBottomRight = true;
                                break;
                            case Border.isInnerTopLeftNeighbour:
                                _border.isInnerTopLeft = true;
                                break;
                            case Border.isInnerBottomLeftNeighbour:
                                _border.isInnerBottomLeft = true;
                                break;
                            case Border.isInnerTopRightNeighbour:
                                _border.isInnerTopRight = true;
                                break;
                            case Border.isInnerTopRightTopLeft:
                                _border.InnerTopRightTopLeft();
                                break;
                            case Border.isInnerBottomLeftBottomRight:
                                _border.InnerBottomLeftBottomRight();
                                break;
                            case Border.isInnerTopLeftTopRight:
                                _border.InnerTopLeftTopRight();
                                break;
                            case Border.isInnerBottomRightBottomLeft:
                                _border.InnerBottomRightBottomLeft();
                                break;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Classifies one cell by which of its eight neighbours exist, where missing, off-board and
    /// invisible cells all count as empty. i is the row (i − 1 is above) and j is the column (j − 1
    /// is to the left).
    /// </summary>
    private List<int> getTypeBorder(int i, int j)
    {
        List<int> borderType = new List<int>();


        // An outer corner needs all three cells around it empty: for top-left, that means left,
        // top-left diagonal and top.
        if (getElementArray(i, j - 1) == null && getElementArray(i - 1, j - 1) == null && getElementArray(i - 1, j) == null)
        {
            borderType.Add(Border.TopLeft);
        }

        if (getElementArray(i - 1, j) == null && getElementArray(i - 1, j + 1) == null && getElementArray(i, j + 1) == null)
        {
            borderType.Add(Border.TopRight);
        }

        if (getElementArray(i, j + 1) == null && getElementArray(i + 1, j + 1) == null && getElementArray(i + 1, j) == null)
        {
            borderType.Add(Border.BottomRight);
        }

        if (getElementArray(i + 1, j) == null && getElementArray(i + 1, j - 1) == null && getElementArray(i, j - 1) == null)
        {
            borderType.Add(Border.BottomLeft);
        }

        // An inner corner is the reverse: the diagonal is empty while both cells beside it exist,
        // as at the inside bend of an L-shaped board.
        if (getElementArray(i - 1, j - 1) == null && getElementArray(i - 1, j) != null && getElementArray(i, j - 1) != null)
        {
            borderType.Add(Border.InnerTopLeftCorner);
        }

        if (getElementArray(i - 1, j + 1) == null && getElementArray(i - 1, j) != null && getElementArray(i, j + 1) != null)
        {
            borderType.Add(Border.InnerTopRightCorner);
        }

        if (getElementArray(i + 1, j - 1) == null && getElementArray(i + 1, j) != null && getElementArray(i, j - 1) != null)
        {
            borderType.Add(Border.InnerBottomLeftCorner);
        }

        if (getElementArray(i + 1, j + 1) == null && getElementArray(i + 1, j) != null && getElementArray(i, j + 1) != null)
        {
            borderType.Add(Border.InnerBottomRightCorner);
        }

        //------------------------------
        if ((getElementArray(i + 1, j) == null && getElementArray(i + 1, j + 1) != null) || (getElementArray(i, j + 1) == null && getElementArray(i + 1, j + 1) != null))
        {
            // The four neighbour flags below follow the same rule for their diagonals: the
            // diagonal exists while at least one of the two cells between it and this cell is
            // empty.
            borderType.Add(Border.isInnerBottomRightNeighbour);
        }
        if ((getElementArray(i, j - 1) == null && getElementArray(i - 1, j - 1) != null) || (getElementArray(i - 1, j) == null && getElementArray(i - 1, j - 1) != null))
        {
            borderType.Add(Border.isInnerTopLeftNeighbour);
        }
        if ((getElementArray(i, j - 1) == null && getElementArray(i + 1, j - 1) != null) || (getElementArray(i + 1, j) == null && getElementArray(i + 1, j - 1) != null))
        {
            borderType.Add(Border.isInnerBottomLeftNeighbour);
        }
        if ((getElementArray(i - 1, j) == null && getElementArray(i - 1, j + 1) != null) || (getElementArray(i, j + 1) == null && getElementArray(i - 1, j + 1) != null))
        {
            borderType.Add(Border.isInnerTopRightNeighbour);
        }

        // These four cases mark a cell that touches another cell only at a diagonal, with both
        // cells between them empty.
        if (getElementArray(i, j - 1) == null && getElementArray(i - 1, j) == null && getElementArray(i - 1, j - 1) != null)
        {
            borderType.Add(Border.isInnerTopRightTopLeft);
        }
        if (getElementArray(i, j + 1) == null && getElementArray(i + 1, j) == null && getElementArray(i + 1, j + 1) != null)
        {
            borderType.Add(Border.isInnerBottomLeftBottomRight);
        }

        if (getElementArray(i, j + 1) == null && getElementArray(i - 1, j) == null && getElementArray(i - 1, j + 1) != null)
        {
            borderType.Add(Border.isInnerTopLeftTopRight);
        }
        if (getElementArray(i + 1, j) == null && getElementArray(i, j - 1) == null && getElementArray(i + 1, j - 1) != null)
        {
            borderType.Add(Border.isInnerBottomRightBottomLeft);
        }
        //------------------------------
        if (getElementArray(i, j - 1) == null)
        {
            // Straight edges are drawn wherever the cell directly beside it is empty. An isolated
            // cell gets all four edges and all four outer corners.
            borderType.Add(Border.verticalLeft);
        }
        if (getElementArray(i - 1, j) == null)
        {
            borderType.Add(Border.horizontalTop);
        }
        if (getElementArray(i, j + 1) == null)
        {
            borderType.Add(Border.verticalRight);
        }
        if (getElementArray(i + 1, j) == null)
        {
            borderType.Add(Border.horizontalBottom);
        }
        return borderType;
    }

    /// <summary>
    /// Returns null for positions off the board and for cells whose invisible() is true, so both
    /// read as "no cell" when borders are worked out.
    /// </summary>
    private GridElement getElementArray(int i, int j)
    {
        if (i < 0 || j < 0 || i >= CurrentLevel.GetGridHeigth() || j >= CurrentLevel.GetGridWidth())
        {
            return null;
        }
        if (gemArray[i, j] && gemArray[i, j].invisible())
        {
            return null;
        }
        return gemArray[i, j];
    }

    /// <summary>
    /// Places overlay pieces from each named layer of the level. Each key is a flat cell key as a
    /// string and must parse as an int, and the target cell must already exist.
    /// </summary>
    void InitLevelLayer()
    {
        if (CurrentLevel.Layers.Count > 0)
        {
            Dictionary<string, Elem> layerArray = null;
            foreach (KeyValuePair<string, Dictionary<string, Elem>> item in CurrentLevel.Layers)
            {
                layerArray = item.Value;
                if (layerArray != null && layerArray.Count > 0)
                {
                    foreach (KeyValuePair<string, Elem> item_layer in layerArray)
                    {
                        // An overlay uses its Elem's name as the piece type, and its colour is
                        // passed as null, so SelectBaseGem picks a weighted random one.
                        RowColPoint rowcol = getRowColByKey(int.Parse(item_layer.Key));
                        GameObjectFactoryData data = new GameObjectFactoryData(rowcol.row, rowcol.col, item_layer.Value.name, null, item_layer.Value.data);
                        BaseGemObject Gem = SelectBaseGem(data);
                        gemArray[rowcol.row, rowcol.col].AddLayerGameObject(Gem);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Each cell gets a BaseLayerObject container under GridLayer with the GridElement inside it;
    /// an optional GrassMarker shares that container and the cell's position.
    /// </summary>
    void CreateGrid(Grid grid)
    {
        GameObject _BaseLayerGameObjectNode = factoryGameObject.create("BaseLayerObject", GridLayer.transform);
        GameObject _Node = factoryGameObject.create("GridElement", _BaseLayerGameObjectNode.transform);
        _Node.transform.localPosition = GridElement.position(grid.i, grid.j);
        GridElement gridElement = _Node.GetComponent<GridElement>();
        // NULL and INVISIBLE_HAT cells are created with the third init argument set to true; that
        // value is what later decides whether the cell counts as invisible when borders are drawn.
        if (grid.obj.type == BaseGemObjectType.NULL || grid.obj.type == BaseGemObjectType.INVISIBLE_HAT)
        {
            gridElement.init(grid.i, grid.j, true);
        }
        else
        {
            gridElement.init(grid.i, grid.j, false);
        }

        gemArray[grid.i, grid.j] = gridElement;
        BaseLayerObject _BaseLayerObject = _BaseLayerGameObjectNode.GetComponent<BaseLayerObject>();
        baseLayerObjects[grid.i, grid.j] = _BaseLayerObject;
        baseLayerObjects[grid.i, grid.j].init(this);
        baseLayerObjects[grid.i, grid.j].addGrid(_Node);
        // A marker is placed at the same local position as its cell and is stored on the
        // GridElement, so other code reaches it through gemArray.
        if(grid.Marker != null)
        {
            GameObject _NodeMarker = factoryGameObject.create("GrassMarker", baseLayerObjects[grid.i, grid.j].gameObject.transform);
            baseLayerObjects[grid.i, grid.j].addGrid(_NodeMarker);
            _NodeMarker.transform.localPosition = gemArray[grid.i, grid.j].transform.localPosition;
            _NodeMarker.GetComponent<Marker>().init(grid.i, grid.j,null,grid.Marker);
            gemArray[grid.i, grid.j].marker = _NodeMarker.GetComponent<Marker>();
        }
    }

    /// <summary>
    /// Places the starting piece of every cell. Cells chosen for random UpElement or DropElement
    /// placement take their type and colour from that result, every other cell from the level data,
    /// and any Liana is added on top of the piece.
    /// </summary>
    void createGameObject()
    {
        // Each call returns null when the level has no setting of that name; the merged dictionary
        // is then checked for null and for emptiness before use.
        Dictionary<int, Elem> UpElement = CreateObjectRandomGrid("UpElement", "UpElement", "initCount");
        UpElement = ObjectUtil.concatObjects(UpElement, CreateObjectRandomGrid("DropElement", "DropElement", "initCount"));
        foreach (KeyValuePair<string, Grid> item in CurrentLevel.grid)
        {
            int _id = CurrentLevel.getIndex(item.Value.i, item.Value.j);
            // The dictionary also holds the cells that were relabelled "Gem", so those take this
            // path as well and become plain gems.
            if (UpElement != null && UpElement.Count > 0 && UpElement.ContainsKey(_id))
            {
                GameObjectFactoryData data = new GameObjectFactoryData(item.Value.i, item.Value.j, UpElement[_id].type, UpElement[_id].color, null);
                BaseGemObject Gem = SelectBaseGem(data);
                gemArray[item.Value.i, item.Value.j].baseObject = Gem;
                // Each DropElement gets its id from _dropDownManager, which is why initListeners
                // has to run before this method.
                if (Gem.Type == "DropElement")
                {
                    (Gem as DropElement).id = _dropDownManager.FindId();
                }
                
                baseLayerObjects[item.Value.i, item.Value.j].addElement(Gem.gameObject);
            }
            else
            {
                GameObjectFactoryData data = new GameObjectFactoryData(item.Value.i, item.Value.j, item.Value.obj.type, item.Value.obj.color,item.Value.obj.data);
                BaseGemObject Gem = SelectBaseGem(data);
                gemArray[item.Value.i, item.Value.j].baseObject = Gem;

                if (Gem != null)
                {
                    baseLayerObjects[item.Value.i, item.Value.j].addElement(Gem.gameObject);
                }
            }


            // The Liana is a separate node placed at the cell's position and stored on the
            // GridElement; the piece underneath stays in baseObject.
            if (item.Value.Liana)
            {
                GameObject _Node = factoryGameObject.create("Liana", ElementLayers.transform);
                _Node.transform.localPosition = gemArray[item.Value.i, item.Value.j].transform.localPosition;
                _Node.GetComponent<Liana>().init(item.Value.i, item.Value.j, null, null);
                gemArray[item.Value.i, item.Value.j].liana = _Node.GetComponent<Liana>();
                baseLayerObjects[item.Value.i, item.Value.j].addElement(gemArray[item.Value.i, item.Value.j].liana.gameObject);
            }
        }
    }

    //取得基础砖块方法
    public BaseGemObject SelectBaseGem(GameObjectFactoryData baseGem)
    {
        // Creates a piece from its factory type name, places it at the cell's position, and gives
        // it its colour and any extra data. Types not listed, and the type "Empty", return null.
        BaseGemObject Gem = null;
        GameObject _Node = null;
        int i = baseGem.row;
        int j = baseGem.col;
        string type = baseGem.type;
        string color;
        // An empty colour gets a weighted pick from the level's colour weights, the literal
        // "Random" takes ColorManager.randomColor, and any other string is used as given.
        if (string.IsNullOrEmpty(baseGem.color))
        {
            color = ColorManager.selectColor(CurrentLevel.ColorsWeight);
        }
        else if (baseGem.color == "Random")
        {
            color = ColorManager.randomColor;
        }
        else
        {
            color = baseGem.color;
        }
        _Node = factoryGameObject.create(baseGem.type, ElementLayers.transform);
        switch (baseGem.type)
        {
            case "InvisibleHat":
                Gem = _Node.GetComponent<InvisibleHat>();
                break;

            case "rbNull":
                Gem = _Node.GetComponent<Empty>();
                break;

            case "Gem":
                Gem = _Node.GetComponent<Gem>();
                break;

            case "match_4_col":
                Gem = _Node.GetComponent<GemMatch4Col>();
                break;

            case "match_4_row":
                Gem = _Node.GetComponent<GemMatch4Row>();
                break;

            case "match_L":
                Gem = _Node.GetComponent<GemMatchL>();
                break;

            case "match_T":
                Gem = _Node.GetComponent<GemMatchT>();
                break;

            case "match_5":
                Gem = _Node.GetComponent<GemMatch5>();
                break;

            // The three static blocker types share one component; the type string passed to init
            // is what keeps them apart, and PortalIn and PortalOut work the same way.
            case "StaticBlocker":

                Gem = _Node.GetComponent<StaticBlocker>();
                break;
            case "StaticDoubleBlocker":

                Gem = _Node.GetComponent<StaticBlocker>();
                break;
            case "StaticTripleBlocker":

                Gem = _Node.GetComponent<StaticBlocker>();
                break;

            case "DynamicBlocker":
                Gem = _Node.GetComponent<DynamicBlocker>();
                break;

            case "CloneBlocker":
                Gem = _Node.GetComponent<CloneDynamicBlocker>();
                break;

            case "BasketLevel3":
                Gem = _Node.GetComponent<BasketBlocker>();
                break;

            case "DropElement":
                Gem = _Node.GetComponent<DropElement>();
                break;

            case "AlarmClock":
                Gem = _Node.GetComponent<AlarmClock>();
                break;

            case "UpElement":
                Gem = _Node.GetComponent<UpElement>();
                break;

            case "Empty":
                return null;

            case "PortalIn":
                Gem = _Node.GetComponent<Portal>();
                break;

            case "PortalOut":
                Gem = _Node.GetComponent<Portal>();
                break;

            case "StaticColor":
                Gem = _Node.GetComponent<StaticColor>();
                break;


            default:
                return null;

        }
        // setData runs after init, so level-supplied data can override the defaults that init
        // sets.
        if (Gem != null)
        {
            Gem.transform.localPosition = GridElement.position(i, j);
            Gem.init(i, j, color, type);
            if (baseGem.data != null)
            {
                Gem.setData(baseGem.data);
            }
        }

        return Gem;
    }


    /// <summary>
    /// Chooses which cells of type typeGemObject keep that type at start. Every such cell is first
    /// relabelled "Gem", then initCount cells chosen at random get the type back. With 5 UpElement
    /// cells and initCount 2, two random cells stay UpElement and three become plain gems.
    /// </summary>
    public Dictionary<int, Elem> CreateObjectRandomGrid(string typeGemObject, string typeSetting, string param)
    {
        Dictionary<int, Elem> GridStones = new Dictionary<int, Elem>();
        SettingElement stoneBlockerSetting = null;
        if (CurrentLevel.SettingObject.ContainsKey(typeSetting))
        {
            stoneBlockerSetting = CurrentLevel.SettingObject[typeSetting];
        }

        // Without a setting entry nothing is chosen and null is returned; the caller treats null
        // as "no cells".
        if (stoneBlockerSetting == null)
        {
            return null;
        }

        foreach (KeyValuePair<string, Grid> item in CurrentLevel.grid)
        {
            if (item.Value.obj.type == typeGemObject)
            {
                int _id = CurrentLevel.getIndex(item.Value.i, item.Value.j);
                Elem elem = item.Value.obj;
                // The Elem is the level's own grid entry, not a copy (assigning through the list
                // indexer below only compiles for a reference type), so this relabelling changes
                // the level data itself.
                elem.type = "Gem";
                GridStones[_id] = elem;
            }
        }

        {
            int i = 0, len = 0;
            List<Elem> mutList = new List<Elem>(GridStones.Values);
            mutList = ObjectUtil.Shuffle(mutList, false);
            // Mathf.Min keeps the loop within the list when initCount is larger than the number of
            // cells found.
            for (i = 0, len = Mathf.Min(mutList.Count, stoneBlockerSetting.initCount); i < len; i++)
            {
                mutList[i].type = typeGemObject;
            }

            return GridStones;
        }
    }

    public void UpdateNeighbor()
    {
    }

    /// <summary>
    /// Queues at most one piece: the first combo found scanning rows top to bottom, other than
    /// match_5, and then returns.
    /// </summary>
    public void addOneObjectsToExplode()
    {
        GridElement element;
        GridElement[,] grid = gemArray;
        int xLen = grid.GetLength(0);
        int yLen = grid.GetLength(1);
        for (int i = 0; i < xLen; i++)
        {
            for (int j = 0; j < yLen; j++)
            {
                element = grid[i, j];
                BaseGemObject item = element.baseObject;
                if (item && item.isCombo() && item.Type != "match_5")
                {
                    destructionQueue.Enqueue(element.baseObject);
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Writes the piece into the cell named by its own row and col and moves it under
    /// ElementLayers; a null piece is ignored.
    /// </summary>
    public void AddToGemArray(BaseGemObject baseOb)
    {
        if (baseOb != null)
        {
            gemArray[baseOb.row, baseOb.col].baseObject = baseOb;
            baseOb.transform.SetParent(ElementLayers.transform, false);
        }
    }

    /// <summary>
    /// Bounds-checked read; off-board positions, missing cells and empty cells all return null.
    /// </summary>
    public BaseGemObject getObject(int x, int y)
    {
        if (x < 0 || x >= CurrentLevel.GetGridHeigth() || y < 0 || y >= CurrentLevel.GetGridWidth())
        {
            return null;
        }

        if (gemArray[x, y] == null || gemArray[x, y].baseObject == null)
        {
            return null;
        }
        return gemArray[x, y].baseObject;
    }

    /// <summary>
    /// Returns the cell only when it holds a piece; a cell with no baseObject also returns null.
    /// </summary>
    public GridElement getObjectGridElement(int x, int y)
    {
        if (x < 0 || x >= CurrentLevel.GetGridHeigth() || y < 0 || y >= CurrentLevel.GetGridWidth())
        {
            return null;
        }

        if (gemArray[x, y] == null || gemArray[x, y].baseObject == null)
        {
            return null;
        }
        return gemArray[x, y];
    }

    /// <summary>
    /// Like getObjectGridElement, but also returns null for cells holding an rbNull or InvisibleHat
    /// piece, so only cells with real pieces come back.
    /// </summary>
    public GridElement getObjectGridElementNotRbNull(int x, int y)
    {
        if (x < 0 || x >= CurrentLevel.GetGridHeigth() || y < 0 || y >= CurrentLevel.GetGridWidth())
        {
            return null;
        }
        if (gemArray[x, y] == null || gemArray[x, y].baseObject == null)
        {
            return null;
        }
        BaseGemObject baseObject = gemArray[x, y].baseObject;

        if (baseObject.Type == BaseGemObjectType.NULL || baseObject.Type == BaseGemObjectType.INVISIBLE_HAT)
        {
            return null;
        }
        return gemArray[x, y];
    }

    /// <summary>
    /// A null gem matches only a null type; otherwise the piece's Type string is compared with
    /// type.
    /// </summary>
    public bool isTypeOf(BaseGemObject gem, string type)
    {
        if (type == null && gem == null)
        {
            return true;
        }
        if (gem == null)
        {
            return false;
        }

        return gem.Type == type;
    }

    //如果direction为空，则取四个方向，如果offser为1，则取相邻4个格子
    //返回列表 GrindElement
    public List<GridElement> getGridElementAround(int row, int col, int offset, string[] direction = null)
    {
        // Collects the ring of real cells at exactly offset steps from (row, col), side by side as
        // the direction names select. With offset 1 and no direction that is up to 8 neighbours;
        // with offset 2 it is up to 16 cells of the outer ring and none of the inner ones.
        List<GridElement> returnArray = new List<GridElement>();
        if (direction == null || Array.IndexOf(direction, "left") != -1)
        {//column (j + offset)
            for (int r = row - offset; r <= row + offset; r++)
            {
                GridElement element = getObjectGridElementNotRbNull(r, col + offset);
                // Corner cells fall on two sides of the ring, and the IndexOf check keeps each
                // cell in the list only once.
                if (element != null && returnArray.IndexOf(element) < 0)
                {
                    returnArray.Add(element);
                }
            }
        }

        if (direction == null || Array.IndexOf(direction, "right") != -1)
        {//column (j - offset)
            for (int r = row - offset; r <= row + offset; r++)
            {
                GridElement element = getObjectGridElementNotRbNull(r, col - offset);
                if (element != null && returnArray.IndexOf(element) < 0)
                {
                    returnArray.Add(element);
                }
            }
        }

        if (direction == null || Array.IndexOf(direction, "top") != -1)
        {//row (i - offset)
            for (int c = col - offset; c <= col + offset; c++)
            {
                GridElement element = getObjectGridElementNotRbNull(row - offset, c);
                if (element != null && returnArray.IndexOf(element) < 0)
                {
                    returnArray.Add(element);
                }
            }
        }

        if (direction == null || Array.IndexOf(direction, "bottom") != -1)
        {//row (i + offset)
            for (int c = col - offset; c <= col + offset; c++)
            {
                GridElement element = getObjectGridElementNotRbNull(row + offset, c);
                if (element != null && returnArray.IndexOf(element) < 0)
                {
                    returnArray.Add(element);
                }
            }
        }
        return returnArray;
    }

    /// <summary>
    /// Unsubscribes first so no further board events arrive, then shows the WinLevel popup on the
    /// object named "Canvas", passing this board.
    /// </summary>
    public void WinLevelFunction(GameEvent Event)
    {
        RemoveListener();
        GameObject canvas = GameObject.Find("Canvas");
        popUpManager.show("WinLevel", false, canvas.transform, new object[] { this });
    }

    /// <summary>
    /// Dequeues the next bonus id and keeps gameCache.level in step with it; the caller must first
    /// make sure the queue is not empty.
    /// </summary>
    public void NextQueueBonusLevel()
    {
        CurrentLevel = GameManager.Instance.levelManager.GetBonusLevel(queueBonusLevel.Dequeue(), gameManager.gameCache.episode);
        if (CurrentLevel != null)
        {
            gameManager.gameCache.level = CurrentLevel.LevelID;
        }
    }

    /// <summary>
    /// On a bonus level with more levels queued, the board is rebuilt in place with the next level;
    /// otherwise it shows YouWin and, three seconds later, asks the post manager to show the win
    /// screen.
    /// </summary>
    public void WinAnim()
    {

        _postManager.boardWinLevel = true;

        _postManager.animateWinLevel = true;

        // RemoveListener runs before onAddedToStage, so the old handlers are off before the
        // rebuild subscribes new ones.
        if (LevelType == BaseLevel.TYPE_BONUS && queueBonusLevel.Count > 0)
        {
            RemoveListener();
            NextQueueBonusLevel();
            onAddedToStage();
        }
        else
        {
            PopUpImage popup = factory.create<PopUpImage>("PopUpImage", EffectContainerFront.transform);
            popup.transform.localPosition = offset.transform.localPosition;
            popup.transform.localScale = new Vector3(1f, 1f, 1f);
            popup.init("BaseGemObject", "YouWin", gameManager.localization.currentLanguage);
            popup.show();

            gameManager._soundManager.playSound(SoundManager.SOUND_WIN_LEVEL);

            DOVirtual.DelayedCall(3, ()=> { _postManager.checkShowWinlevel(); });
        }
    }

    
    /// <summary>
    /// Effects are parented without keeping world position, so the local position they already have
    /// becomes relative to the effect layer.
    /// </summary>
    public void addEffect(GameObject effect)
    {
        effect.transform.SetParent(EffectContainer.transform, false);
    }

    public void addEffectFront(GameObject effect)
    {
        effect.transform.SetParent(EffectContainerFront.transform, false);
    }

    /// <summary>
    /// Picks one random plain gem per remaining move; with 3 moves left and 40 gems it returns 3,
    /// and with 0 moves it returns none.
    /// </summary>
    public List<BaseGemObject> SelectReplacmentObject()
    {
        int leftMoves = _limitManager.LeftMoves();
        List<BaseGemObject> ReturnObjectBoost = new List<BaseGemObject>();
        foreach (GridElement value in gemArray)
        {
            BaseGemObject item = value.baseObject;
            if (item && item.Type == "Gem")
            {
                ReturnObjectBoost.Add(value.baseObject);
            }
        }
        ReturnObjectBoost = ObjectUtil.Shuffle(ReturnObjectBoost, false);
        if(leftMoves < ReturnObjectBoost.Count)
            ReturnObjectBoost.RemoveRange(leftMoves, ReturnObjectBoost.Count - leftMoves);
        return ReturnObjectBoost;
    }

    /// <summary>
    /// Splits a flat key into row and column by the grid width: with width 8, key 19 gives row 2,
    /// column 3. Keys below the width are row 0.
    /// </summary>
    public RowColPoint getRowColByKey(int point)
    {
        int row;
        int col;

        if (point < CurrentLevel.GetGridWidth())
        {
            row = 0;
            col = point;
        }
        else
        {
            row = point / CurrentLevel.GetGridWidth();
            col = point % CurrentLevel.GetGridWidth();
        }
        return new RowColPoint(row, col);
    }
    /// <summary>
    /// Destroys the original piece's object, then writes the replacement into the cell at the
    /// replacement's own row and col. Nothing happens if either piece is missing.
    /// </summary>
    public void ObjectReplacement(BaseGemObject originalObject, BaseGemObject replacementObject)
    {
        if (originalObject && replacementObject)
        {
            RemoveFromGemArray(originalObject);
            AddToGemArray(replacementObject);

            UpdateNeighbor();
        }
    }

    /// <summary>
    /// Writes the object back to the cell given by its own row and col; the object is kept.
    /// </summary>
    public void ObjectReplacementByRowCol(BaseGemObject originalObject)
    {
        if (originalObject)
        {
            AddToGemArray(originalObject);
            UpdateNeighbor();
        }
    }

    /// <summary>
    /// Destroys the piece's object but leaves the gemArray cell untouched; ObjectReplacement
    /// overwrites that cell right after.
    /// </summary>
    public void RemoveFromGemArray(BaseGemObject baseOb)
    {
        if (baseOb != null)
        {
            Destroy(baseOb.gameObject);
            // This clears only the local parameter, not the caller's reference or the array.
            baseOb = null;
        }
    }

    /// <summary>
    /// Runs up to 10 passes over the grid, recolouring any matchable coloured piece that
    /// isMatchCombination reports as part of a combination, and stops early after a pass that finds
    /// none.
    /// </summary>
    public void replaceOfMatchCombination()
    {
        int i = 0;
        bool found;
        while (i < 10)
        {
            found = false;
            GridElement element;
            GridElement[,] grid = gemArray;
            int xLen = grid.GetLength(0);
            int yLen = grid.GetLength(1);
            for (int j = 0; j < xLen; j++)
            {
                for (int m = 0; m < yLen; m++)
                {
                    element = grid[j, m];
                    if (element && element.baseObject && element.baseObject.canMatch && !string.IsNullOrEmpty(element.baseObject.color) && _matchManager.isCombination(element.baseObject))
                    {
                        if (canChangeColor(element.baseObject))
                        {
                            element.baseObject.ChangeColorRandom();
                        }
                        // found is set even when the colour is fixed by the level, so a
                        // fixed-colour combination keeps the loop going until the 10-pass limit.
                        found = true;
                    }
                }
            }
            i++;

            if (!found)
            {
                break;
            }
        }
    }
    /// <summary>
    /// A piece may be recoloured only when the level grid gives no colour for its cell; if the cell
    /// has no level entry, recolouring is allowed.
    /// </summary>
    private bool canChangeColor(BaseGemObject gem)
    {
        Grid value = CurrentLevel.getValue(gem.row, gem.col);
        if (value != null)
        {
            if (!string.IsNullOrEmpty(value.obj.color))
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Fires when the hint countdown ends and flashes every hint piece, unless the board is busy.
    /// </summary>
    public void onTimerHintComplete(GameEvent e)
    {
        // In the busy case the timer is not restarted here; the next onAnimateComplete restarts
        // it.
        if (DetrmineBoardState())
        {
            return;
        }
        for (int i = 0, count = hintArray.Count; i < count; i++)
        {
            if (hintArray[i] != null)
            {
                FlashHint(hintArray[i]);
            }
        }
        // After flashing, the countdown starts again, so hints repeat for as long as the board
        // stays idle.
        hintTimer.reset();
        hintTimer.start();
    }

    /// <summary>
    /// Grows the piece by 0.2 while tilting it, wobbles it to the other side and back, then returns
    /// it to its starting scale and zero rotation. Each step lasts 0.4 s, so one flash takes 1.6 s.
    /// </summary>
    public void FlashHint(BaseGemObject gem)
    {
        Vector3 originScale = gem.transform.localScale;
        Sequence seq = DOTween.Sequence();
        seq.Append(gem.transform.DOScale(new Vector3(originScale.x+0.2f, originScale.y+0.2f, originScale.z+0.2f), 0.4f));
        seq.Join(gem.transform.DORotateQuaternion(new Quaternion(0f, 0f, -0.2f, 1), 0.4f));
        seq.Append(gem.transform.DORotateQuaternion(new Quaternion(0f, 0f, 0.2f, 1), 0.4f).SetLoops(2, LoopType.Yoyo));
        seq.Append(gem.transform.DOScale(originScale, 0.4f));
        seq.Join(gem.transform.DORotateQuaternion(new Quaternion(0f, 0f, 0f, 1f), 0.4f));
        seq.Play();
    }

    private void onBoosterUsed(GameEvent Event)
    {
        BoosterUsed = true;
    }

    /// <summary>
    /// Sends the same call as resettle to the animation manager, then clears the busy flag and
    /// tells the booster panel the booster is finished.
    /// </summary>
    private void onBoosterUsedComplete(GameEvent Event)
    {
        _animationManager.queueAnimation(null);
        BoosterUsed = false;
        PanelBoosters.usedComplete();
    }

    public void resettle()
    {
        _animationManager.queueAnimation(null);
    }

    /// <summary>
    /// Shows the NoMoreMoves popup and asks the shuffle manager to rearrange the board. The result
    /// is reported as SHUFFLE_COMPLETE or SHUFFLE_FAIL, and ShuffleFlag is lowered in both cases.
    /// </summary>
    private void onNoMoreMoves(GameEvent Event)
    {
       
        bool shuffled;
        ShuffleFlag = true;
        gameManager._soundManager.playSound(SoundManager.SOUND_SHUFFLE);
        PopUpImage popup = factory.create<PopUpImage>("PopUpImage", EffectContainerFront.transform);
        popup.transform.localPosition = offset.transform.localPosition;
        popup.transform.localScale = new Vector3(1f, 1f, 1f);
        popup.init("BaseGemObject", "NoMoreMoves", gameManager.localization.currentLanguage);
        popup.show();
        shuffled = _shuffleManager.UpdateBoard();
        if (shuffled)
        {
            ShuffleFlag = false;
            UpdateNeighbor();
            eventDispatcher.dispatchEventWith(GameEvents.SHUFFLE_COMPLETE);
        }
        else
        {
            ShuffleFlag = false;
            eventDispatcher.dispatchEventWith(GameEvents.SHUFFLE_FAIL);
        }
    }

    /// <summary>
    /// Ends the pause started in checkTutorial and clears the flag.
    /// </summary>
    private void onFinishTutor(GameEvent Event)
    {
        eventDispatcher.dispatchEventWith(BoardEvent.BOARD_REMOVE_PAUSE);
        tutorial = false;
    }
    /// <summary>
    /// Values of the board state machine; they are only compared with each other, so the text of
    /// each value has no meaning of its own.
    /// </summary>
    public const string SWAP = "swap",
    SWAP_BACK = "swap_back",
    MAKE_MATCHES = "matches",
    DROP_AND_FILL = "affectAbove",
    DROP_AND_MATCH = "drop_matches",
    MOVE_COMPLETE = "move_complete",
    COMPLETE = "complete";

    /// <summary>
    /// Moves the state machine one step each time the animation manager reports COMPLETE. After a
    /// swap, matches are checked; after everything else, the board goes back to drop and fill.
    /// </summary>
    private void onAnimateComplete(GameEvent Event)
    {
        // Every cell is told about the finished animation before the next state's actions run.
        onAnimateCompleteObject();
        switch (CurrentStateBoard)
        {
            case SWAP:
                CurrentStateBoard = MAKE_MATCHES;
                break;

            case MAKE_MATCHES:
                CurrentStateBoard = DROP_AND_FILL;
                break;

            case DROP_AND_FILL:
                CurrentStateBoard = DROP_AND_FILL;
                break;

            case DROP_AND_MATCH:
                CurrentStateBoard = DROP_AND_FILL;
                break;

            default:
                CurrentStateBoard = DROP_AND_FILL;
                break;
        }
        // Each finished animation restarts the hint countdown, so a hint shows only after about
        // one countdown with no animation.
        if(hintTimer != null)
        {
            hintTimer.reset();
            hintTimer.start();
        }
    }

    /// <summary>
    /// Calls onAnimatedComplete on every position of the grid array.
    /// </summary>
    public void onAnimateCompleteObject()
    {
        GridElement element;
        GridElement[,] grid = gemArray;
        int xLen = grid.GetLength(0);
        int yLen = grid.GetLength(1);
        for (int i = 0; i < xLen; i++)
        {
            for (int j = 0; j < yLen; j++)
            {
                element = grid[i, j];
                element.onAnimatedComplete();
            }
        }
    }

    /// <summary>
    /// Setting the value runs that state's action at once, and some states set the property again
    /// inside the setter. One assignment can therefore pass through several states before it
    /// returns.
    /// </summary>
    public string CurrentStateBoard
    {
        get
        {
            return _CurrentStateBoard;
        }
        set
        {

            // The value is stored before the switch, so a nested assignment inside a case
            // overwrites it, and the last state set is the one that stays.
            _CurrentStateBoard = value;
            switch (_CurrentStateBoard)
            {
                case SWAP:
                    _postManager.Swap = true;
                    swap();
                    eventDispatcher.dispatchEventWith(BoardEvent.SWAP);
                    break;

                // A swap that makes a match counts as a step (only while the level is in play) and
                // clears the selection; a swap with no match goes to SWAP_BACK.
                case MAKE_MATCHES:
                    if (SwapComplete())
                    {
                        SelectedGem1 = null;
                        SelectedGem2 = null;
                        if (_postManager.levelState == BoardState.LEVEL_PLAY)
                        {
                            _limitManager.Step++;
                        }
                    }
                    else
                    {
                        CurrentStateBoard = SWAP_BACK;
                    }
                    break;

                // Reached once nothing more drops. If a match is found, the board waits for its
                // animation; otherwise the move ends: the tier resets and MOVE_COMPLETE is sent.
                case DROP_AND_MATCH:
                    if (SwapComplete())
                    {
                        SelectedGem1 = null;
                        SelectedGem2 = null;
                    }
                    else
                    {
                        completeMove();
                        CurrentStateBoard = MOVE_COMPLETE;
                    }
                    break;

                // While affectAbove moves or adds pieces, the state stays DROP_AND_FILL and the
                // next animation's COMPLETE runs it again; once nothing changes, matching is
                // checked.
                case DROP_AND_FILL:
                    if (!affectAbove())
                    {
                        CurrentStateBoard = DROP_AND_MATCH;
                    }
                    break;

                // MOVE_COMPLETE only sends the event, and the machine waits there until the next
                // swap or animation.
                case MOVE_COMPLETE:
                    eventDispatcher.dispatchEventWith(BoardEvent.MOVE_COMPLETE);
                    break;

                // SwapBack swaps the pair again to undo the move, and the Swap flag is lowered so
                // DetrmineBoardState no longer reports a swap.
                case SWAP_BACK:
                    _postManager.Swap = false;
                    SwapBack();
                    break;
            }
        }
        
    }

    //обработка клика по игровому объекту
    public void SwapGems(BaseGemObject currentGem)
    {
        // A tap goes to the selector manager, which decides whether to select or swap.
        _selectorManager.Selected(currentGem);
    }

    /// <summary>
    /// While a booster is selected in the panel, the tap goes to that booster instead of the
    /// selector.
    /// </summary>
    public void SwapGemsByBooster(BaseGemObject currentGem)
    {
        PanelBoosters.selectedBooster.boosterUsed(this, currentGem);
    }

    /// <summary>
    /// Stores the pair and starts the state machine in SWAP; the selection has to be set before the
    /// state, because swap reads it.
    /// </summary>
    public void SwapingObject(BaseGemObject gem1, BaseGemObject gem2)
    {
        SelectedGem1 = gem1;
        SelectedGem2 = gem2;
        CurrentStateBoard = SWAP;
    }

    /// <summary>
    /// Does nothing unless both gems are selected.
    /// </summary>
    public void swap()
    {
        if (SelectedGem1 && SelectedGem2)
        {
            Singleton<GameManager>.Instance._soundManager.playSound(SoundManager.SOUND_SWAP);
            swapObject(SelectedGem1, SelectedGem2);
        }
    }

    /// <summary>
    /// Swapping the same pair a second time puts both pieces back in the array and on screen; the
    /// selection is then cleared.
    /// </summary>
    public void SwapBack()
    {
        if (SelectedGem1 && SelectedGem2)
        {
            Singleton<GameManager>.Instance._soundManager.playSound(SoundManager.SOUND_WRONG_SWAP);
            swapObject(SelectedGem1, SelectedGem2);
            SelectedGem1 = null;
            SelectedGem2 = null;
        }
    }

    public void swapObject(BaseGemObject gem1, BaseGemObject gem2)
    {

        // Both motions read positions before swapPosition changes row and col.
        gem1.Motion(gem2.GetPosition().x, gem2.GetPosition().y);
        gem2.Motion(gem1.GetPosition().x, gem1.GetPosition().y);
        swapPosition(gem1, gem2);


    }

    /// <summary>
    /// Animates only gem2 into gem1's old spot, while the array still swaps both.
    /// </summary>
    public void swapObject2(BaseGemObject gem1, BaseGemObject gem2)
    {

        gem2.Motion(gem1.GetPosition().x, gem1.GetPosition().y);
        swapPosition(gem1, gem2);


    }

    /// <summary>
    /// Clears both cells, swaps the row and col of the two pieces, and writes each back at its new
    /// position, so the two never hold the same cell at once.
    /// </summary>
    public void swapPosition(BaseGemObject gem1, BaseGemObject gem2)
    {

        int i = 0;
        gemArray[gem1.row, gem1.col].baseObject = null;
        gemArray[gem2.row, gem2.col].baseObject = null;
        i = gem1.row;
        gem1.row = gem2.row;
        gem2.row = i;
        i = gem1.col;
        gem1.col = gem2.col;
        gem2.col = i;

        AddToGemArray(gem1);
        AddToGemArray(gem2);
        UpdateNeighbor();
    }

    /// <summary>
    /// Checks the selected pair for a match through the match manager and raises _matchTier when
    /// one is found.
    /// </summary>
    public bool SwapComplete()
    {
        bool match = _matchManager.Match(new BaseGemObject[] { SelectedGem1, SelectedGem2 });
        if (match)
        {
            _matchTier += 1;
        }

        return match;
    }

    /// <summary>
    /// Picks a splash from the tier: 3 plays splash 1 or 2 at random, 6 plays 3, 9 plays 4, and no
    /// other tier plays one. Nothing plays once the level is won or lost.
    /// </summary>
    private void ShowSplashAnimation(int matchTier)
    {
        if (_postManager.levelState == BoardState.LEVEL_COMPLETE || _postManager.levelState == BoardState.LEVEL_FAILED)
        {
            return;
        }
        if (matchTier < 1)
        {
            return;
        }
        if (matchTier == 3)
        {
            int selection = ObjectUtil.RandomSelect(new int[] { 1, 2 });
            splashAnimation.playSplash(selection);
        }
        else if (matchTier == 6)
        {
            splashAnimation.playSplash(3);
        }
        else if (matchTier == 9)
        {
            splashAnimation.playSplash(4);
        }
    }

    /// <summary>
    /// Called when a move ends, so the match count starts from zero on the next move.
    /// </summary>
    private void completeMove()
    {
        _matchTier = 0;
    }


    /// <summary>
    /// One drop and fill pass in two steps with argument 1, then 2. The second drop runs only when
    /// the first step changed nothing, and the second add always runs. The result is true if any
    /// step moved or added a piece, which keeps DROP_AND_FILL going.
    /// </summary>
    public bool affectAbove() 
    {
        bool moved = _dropManager.affectAbove(1);
        bool added = _dropManager.addNewGem(1);
        if (!moved && !added)
        {
            moved = _dropManager.affectAbove(2);
        }
        added = _dropManager.addNewGem(2) || added;
        UpdateNeighbor();
        return moved || added;
    }


    //控制目标元素生成
    private void onUpdateGoals(GameEvent Event)
    {
        //чтобы не создавалась цель в бонусном уровне
        if (this.LevelType == BaseLevel.TYPE_BONUS)
        {
            return;
        }

        // The event data must be a dictionary with a "gameObject" piece; an optional "combo" entry
        // makes the goal lookup use that combination instead.
        Dictionary<string, object> data = Event.data() as Dictionary<string, object>;
        BaseGemObject obj = data["gameObject"] as BaseGemObject;
        Vector3 target = Vector3.one;
        ICollectObject goalSlotPanel = null;
        string spriteName = obj.TextureName;
        // Boss levels fly the sprite to the boss's collect object. Standard levels fly it to the
        // matching goal slot, if any, and other types get no target.
        if (CurrentLevel.type == BaseLevel.TYPE_BOSS)//рамка босса когда у него сборщик
        {
            goalSlotPanel = PanelBoss;
            target = PanelBoss.collectObject.transform.position;
        }
        else if (CurrentLevel.type == BaseLevel.TYPE_STANDART)
        {
            GoalSlotInGame goalSlotInGame;
            if (data.ContainsKey("combo"))
            {
                goalSlotInGame = PanelGoals.getMoveGoalCombo(data["combo"] as ComboMatches);
            }
            else
            {
                goalSlotInGame = PanelGoals.getMoveGoal(obj);
            }

            if (goalSlotInGame != null && obj != null)
            {

                target = goalSlotInGame.transform.position;
                goalSlotPanel = goalSlotInGame;
            }
        }


        // With no target found, no sprite is created, so pieces that are not goals are collected
        // without an animation.
        if (goalSlotPanel != null)
        {
            // A positive DelayAnimation postpones both creating and flying the sprite through the
            // juggler by that amount.
            if(obj.DelayAnimation > 0)
            {
                gameManager.juggler.delayCall(()=> { 
                GameObject _Node = createCollectObject(spriteName, obj);
                spriteToScoreAnimation(_Node, target, goalSlotPanel, 1);
                }, obj.DelayAnimation);
            }
            else
            {
                GameObject _Node = createCollectObject(spriteName,obj);
                spriteToScoreAnimation(_Node, target, goalSlotPanel, 1);
            }
        }
    }

    /// <summary>
    /// Builds a temporary Image from the BaseGemObject atlas with the piece's local position, scale
    /// and size.
    /// </summary>
    public GameObject createCollectObject(string target, BaseGemObject obj)
    {
        GameObject _Node = new GameObject();
        _Node.AddComponent<RectTransform>();
        _Node.AddComponent<Image>();
        _Node.GetComponent<Image>().sprite = spriteCollection.getAtlas("BaseGemObject").GetSprite(target);
        _Node.transform.localPosition = obj.transform.localPosition;
        _Node.transform.localScale = obj.transform.localScale;
        _Node.GetComponent<RectTransform>().sizeDelta = obj.GetComponent<RectTransform>().sizeDelta;
        // The false flag keeps the copied local values, so the sprite appears at the piece's spot
        // on the collector layer.
        _Node.transform.SetParent(CollectorLayer.transform, false);

        return _Node;
    }


    /// <summary>
    /// Flies a collect sprite to its goal slot: a short grow to 1.2, then a curved flight along a
    /// quadratic Bézier, then a shrink to zero, after which the sprite is destroyed and the slot is
    /// told the piece arrived.
    /// </summary>
    private void spriteToScoreAnimation(GameObject sprite, Vector3 pointTo, ICollectObject goalSlotPanel, int modifier = 1)
    {
        float xhelper, yhelper;
        Vector3 pointCenter = sprite.transform.position;
        xhelper = (pointCenter.x + pointTo.x) / 2;
        yhelper = (pointTo.y + sprite.transform.position.y) / 2;
        Vector2 p0 = new Vector2(sprite.transform.position.x, sprite.transform.position.y);
        // The control point is the midpoint of start and target lifted 5 world units, which bends
        // the path upward.
        Vector2 p1 = new Vector2(xhelper, yhelper + 5);
        Vector2 p2 = pointTo;

        sprite.transform.DOScale(1.2f, 0.3f).OnComplete(() => {

            //อนิเมชั่นพุ่งเข้าช่อง Goals
            GoalCollectHelper helper = new GoalCollectHelper();
            helper.val = 0;
            // A random turn step from −5 to 10 is chosen once per flight, so each sprite spins at
            // its own steady rate.
            helper.r = UnityEngine.Random.value * 15 - 5;

            DOTween.To(() => { return helper.val; }, x => { helper.val = x; }, 1, 1.2f + (UnityEngine.Random.value * 0.5f)).OnUpdate(() => {
                Vector2 point = getPointValue(helper.val, p0, p1, p2);
                sprite.transform.position = new Vector3(point.x, point.y, 0);
                // Scale starts at 1.4 and falls to 1.0 by t = 0.4, then stays at 1.0 for the rest
                // of the flight; the flight takes 1.2 to 1.7 s.
                float s = Mathf.Max(1.0f, 1.4f - helper.val);
                sprite.transform.localScale = new Vector3(s, s, s);
                sprite.transform.Rotate(sprite.transform.rotation.x, sprite.transform.rotation.y, sprite.transform.rotation.z + helper.r);
            }).OnComplete(()=> {
                sprite.transform.DOScale(0f, 0.2f).OnComplete(()=> {
                    Destroy(sprite);
                    goalSlotPanel.collectObjectComplete();
                });
            });
        });
    }


    /// <summary>
    /// Quadratic Bézier at parameter t: t = 0 gives p0, t = 1 gives p2, and t = 0.5 gives 0.25·p0 +
    /// 0.5·p1 + 0.25·p2.
    /// </summary>
    public Vector2 getPointValue(float t, Vector2 p0, Vector2 p1, Vector2 p2)
    {
        return new Vector2
        {
            x = (1 - t) * (1 - t) * p0.x + 2 * t * (1 - t) * p1.x + t * t * p2.x,
            y = (1 - t) * (1 - t) * p0.y + 2 * t * (1 - t) * p1.y + t * t * p2.y

        };
    }

    /// <summary>
    /// Converts degrees to radians, for example 90 to π/2.
    /// </summary>
    public float deg2rad(float deg)
    {
        return deg / 180 * (float)(Math.PI);
    }

    /// <summary>
    /// Neighbours are cells at distance 1 counting rows plus columns, so diagonal cells are not
    /// neighbours.
    /// </summary>
    public bool isNeighbor(BaseGemObject gem1, BaseGemObject gem2)
    {
        return Mathf.Abs(gem1.row - gem2.row) + Mathf.Abs(gem1.col - gem2.col) == 1;
    }

    /// <summary>
    /// Order is above, below, left, right; an entry is null when that side is off the board or
    /// empty.
    /// </summary>
    public BaseGemObject[] getNeighbors(BaseGemObject gem)
    {
        return new BaseGemObject[] { this.getObject(gem.row - 1, gem.col), this.getObject(gem.row + 1, gem.col), this.getObject(gem.row, gem.col - 1), this.getObject(gem.row, gem.col + 1) };
    }

    /// <summary>
    /// True means busy: the intro is still running, an animation is active, a booster is in use,
    /// the level is won or lost, a shuffle is running, or a swap is in progress. Hints only flash
    /// when it is false.
    /// </summary>
    public bool DetrmineBoardState()
    {
        if (showBoard)
        {
            return true;
        }
        if (!_animationManager.isComplete())
        {
            return true;
        }
        
        if (BoosterUsed)
        {
            return true;
        }
        if (_postManager.levelState == BoardState.LEVEL_COMPLETE || _postManager.levelState == BoardState.LEVEL_FAILED)
        {
            return true;
        }
        if (ShuffleFlag)
        {
            return true;
        }
        if (_postManager.Swap)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Tears down the level before a rebuild: resets the level data, removes listeners, destroys
    /// cells, pieces and layers, and resets managers and panels. Panels and the GameUI object are
    /// kept and reused.
    /// </summary>
    public void resetBoard()
    {
        CurrentLevel.InitialLevel();
        RemoveListener();
        // Looping effect clips are removed from the juggler before they are destroyed, so it stops
        // updating them.
        if (EffectContainerFront != null)
        {
            foreach (Transform child in EffectContainerFront.transform)
            {
                if (child.GetComponent<MovieClipLoop>())
                {
                    gameManager.juggler.remove(child.GetComponent<MovieClipLoop>());
                    Destroy(child.gameObject);
                }
            }
            Destroy(EffectContainerFront);
        }
        if (gemArray != null)
        {
            GridElement element;
            GridElement[,] grid = gemArray;
            int xLen = grid.GetLength(0);
            int yLen = grid.GetLength(1);
            for (int i = 0; i < xLen; i++)
            {
                for (int j = 0; j < yLen; j++)
                {
                    element = grid[i, j];
                    if (element)
                    {
                        if (element.baseObject)
                        {
                            Destroy(element.baseObject.gameObject);
                        }

                        Destroy(element.gameObject);
                    }
                }
            }
            // Destroy takes effect at the end of the frame; clearing the array at once stops this
            // frame's code from reaching the old cells through gemArray.
            Array.Clear(gemArray, 0, gemArray.Length);
        }

        if (_animationManager != null)
        {
            _animationManager.reset();
        }
        // Panels are reset rather than destroyed, because InitLevelType reuses the same panel
        // objects.
        if (PanelGoals != null)
        {
            PanelGoals.reset();
        }

        if (PanelTimer != null)
        {
            PanelTimer.reset();
        }

        if (PanelBoosters != null)
        {
            PanelBoosters.reset();
        }
        if (PanelBoss != null)
        {
            PanelBoss.reset();
        }

        if (_postManager != null)
        {
            _postManager.reset();
        }
        if (spawnerPoint != null)
        {
            spawnerPoint.Clear();
        }

        if (collector != null)
        {
            collector.Clear();
        }
        if (hintArray != null)
        {
            hintArray.Clear();
        }


        // The layers are destroyed here and InitLayer creates new ones during the same load.
        if (ElementLayers != null)
        {
            Destroy(ElementLayers);
        }
        if (CollectorLayer != null)
        {
            Destroy(CollectorLayer);
        }
        if (GridLayer != null)
        {
            Destroy(GridLayer);
        }
        if (BorderLayer != null)
        {
            Destroy(BorderLayer);
        }
        if (EffectContainer != null)
        {
            Destroy(EffectContainer);
        }
    }

    /// <summary>
    /// Unsubscribes everything initListeners and the managers set up. Each manager is checked for
    /// null first, so this also works on a board that was never loaded.
    /// </summary>
    public void RemoveListener()
    {
        if (_animationManager != null)
        {
            _animationManager.eventDispatcher.removeEventListener(GameEvents.COMPLETE, onAnimateComplete);
        }

        eventDispatcher.removeEventListener(BoardEvent.NO_MORE_MOVES, onNoMoreMoves);

        eventDispatcher.removeEventListener(GameEvents.WIN_LEVEL, WinLevelFunction);

        eventDispatcher.removeEventListener(GameEvents.BOOSTER_USED_COMPLETE, onBoosterUsedComplete);
        eventDispatcher.removeEventListener(GameEvents.BOOSTER_USED, onBoosterUsed);

        eventDispatcher.removeEventListener(BoardEvent.UPDATE_GOALS, onUpdateGoals);

        GameManager.Instance._GlobalEventDispatcher.removeEventListener(GameEvents.TUTOR_FINISH, onFinishTutor);

        // The hint timer is stopped and dropped, and running hint tweens are killed, so no flash
        // continues on pieces that are about to be destroyed.
        if (hintTimer != null)
        {
            hintTimer.removeEventListener(Timer.TIMER_COMPLETE, onTimerHintComplete);
            hintTimer.stop();
            hintTimer = null;
            foreach (BaseGemObject item in hintArray)
            {
                if (item != null)
                {
                    DOTween.Kill(item.transform);
                }
            }
        }

        if (_postManager != null)
        {
            _postManager.removeListener();
        }

        if (_dropManager != null)
        {
            _dropDownManager.removeListener();
        }

        if (PanelGoals != null)
        {
            PanelGoals.removeListener();
        }

        if (_selectorManager != null)
        {
            _selectorManager.removeListener();
        }

        if (_upManager != null)
        {
            _upManager.removeListener();
        }

        if (_cloneManager != null)
        {
            _cloneManager.removeListener();
        }

        if (boardAchievementsManager != null)
        {
            boardAchievementsManager.dispose();
        }

        if (_limitManager != null)
        {
            _limitManager.dispose();
        }

        if (boardAchievementsManager != null)
        {
            boardAchievementsManager.dispose();
        }
    }

    /// <summary>
    /// Full shutdown: listeners are removed first, then the managers are disposed and their
    /// references cleared.
    /// </summary>
    public void dispose()
    {
        RemoveListener();

        if (_selectorManager != null)
        {
            _selectorManager.dispose();
            _selectorManager = null;
        }

        if (_matchManager != null)
        {
            _matchManager.dispose();
            _matchManager = null;
        }

        if (_dropManager != null)
        {
            _dropManager.dispose();
            _dropManager = null;
        }

        if (_postManager != null)
        {
            _postManager = null;
        }
    }

    /// <summary>
    /// Destroying the board object disposes it, so no listener stays registered after the board is
    /// gone.
    /// </summary>
    public void OnDestroy()
    {
        dispose();
    }
}
