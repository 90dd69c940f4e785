/*
 * Runs an episode's level room: one LevelButton per GameRoomPoint is bound to saved level data,
 * placed on a ring of points and rotated a step at a time by motion, and the button on point id 0
 * is the one that can start a level. Start binds the data, offsets every button by a shift taken
 * from idOpenLevel, then newLevelAnimated plays any unlock sequence after a win. isMotion is the
 * input lock checked by prev, next, startLevel, LoadSceneMap, bonusClick and LevelButton taps. The
 * boss path hides the ring, raises the altar and sets typeFight so that startLevel loads the boss.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Adic;
using UnityEngine.SceneManagement;
using TMPro;

public class GameRoomManager : MonoBehaviour {
	[Inject] public PopUpManager popUpManager;

	[Inject] public FactoryPanel factoryPanel;

	[Inject] private SpriteAtlasCollection spriteCollection;

	private int episode = 0;
	
	/// <summary>
	/// Duration of one ring step in seconds; the delays in newLevelAnimated and the dust timing in
	/// LevelButton derive from it.
	/// </summary>
	public static  float TIME_MOTION_SARCOFAG = 2.5f;

	public GameRoomPoint[] gameRoomPoints;

	public List<LevelButton> levels;
	
	public GameObject LevelButton;

	public GameObject rootForBackground;

	public GameObject rootForForeground;

	/// <summary>
	/// Buttons moving onto these point ids go under rootForForeground and raise dust; Awake
	/// overwrites the inspector value.
	/// </summary>
	public int[] idForeGround;

	public GameRoomProgressBar progressBar;

	public GameObject ButtonFight;

	public GameObject prevButton;

	public GameObject nextButton;

	/// <summary>
	/// One-based index into levels of the level brought to the front.
	/// </summary>
	public int idOpenLevel;

	public LevelButton nextLevelButton;

	public LevelButton currentLevelButton;

	public ProgressBarSlot currentProgressBar;

	private bool openBoss = false;

	private bool newLevel = false;

	private Vector3 shakeBasePosition = Vector3.zero;

	/// <summary>
	/// Input lock; Start sets it, and it is released by newLevelAnimated, onMotionComplete or
	/// ShowAltar.
	/// </summary>
	public bool isMotion = false;

	public Altar altar;

	public GameObject Sarcofags;

	public GameRoomAchievementsManager gameRoomAchievementsManager;
	
	public string typeFight;
	
	public TMP_Text ButtonPlayText;
	public TMP_Text ButtonBossFightText;
	
    public Image Back;
    public Image KeyPrev;
    public Image KeyNext;
    public Image ButtonPLay;
    public Image ButtonBossFight;
    public Image ButtonHome;
    public Image Key;
    public Image KeySlot;
    public Image BonusSlot;
    public Image CoinsSlotImage;
    
    DataSaveEpisode dataSaveEpisode;
    
    LevelButton LevelButtonPointZero;
    
    void Awake() {
	    this.Inject();
	    idForeGround=new int[] {0,1,2,3,4,19,18,17,16};
    }

	void Start () {
		isMotion = true;
		
		gameRoomAchievementsManager = new GameRoomAchievementsManager();
		gameRoomAchievementsManager.init(this);

		episode = Singleton<GameManager>.Instance.gameCache.episode;
		// initUI and every later sprite lookup read this atlas, so it is registered first.
		spriteCollection.checkAtlas("GameRoom"+episode,"Materials/GameRoom"+episode);
		
		initUI();

		altar.gameObject.SetActive(false);
		typeFight = BaseLevel.TYPE_STANDART;

		dataSaveEpisode = Singleton<GameManager>.Instance.User.getSaveEpisode(episode);
		idOpenLevel = 1;

		createLevelButtons();

		if(Singleton<GameManager>.Instance.state==GameState.Win)
		{
			bindLevelToGameRoomPointsWin(dataSaveEpisode);
		}
		else
		{
			bindLevelToGameRoomPoints(dataSaveEpisode);
		}
		

		// shift is 2 - idOpenLevel, and a forward getNextGameRoomPoint steps one index back, so a
		// button on point id p lands on index p + 1 - idOpenLevel, wrapped into 0..19. With
		// idOpenLevel 3, point 2 goes to index 0 and point 0 goes to index 18; with idOpenLevel 1
		// every button stays on index p.
		int shift = 1 - idOpenLevel + 1;
		foreach (var level in levels)
		{
			GameRoomPoint currentGameRoomPoint = getNextGameRoomPoint(level.IdGamePointRoom + shift);
			
			//устанавливаем левелы на фон либо на передний план
			if (Array.IndexOf(idForeGround, currentGameRoomPoint.id) >= 0)
			{
				level.transform.SetParent(rootForForeground.transform,false);
			}
			else
			{
				level.transform.SetParent(rootForBackground.transform,false);
			}

			level.setIdGamePointRoomOnStart(currentGameRoomPoint.id);
			level.setIdGamePointRoomOnComplete();
			
			level.transform.localPosition = currentGameRoomPoint.position.localPosition;
			level.transform.localScale=new Vector3(currentGameRoomPoint.scale-0.1f,currentGameRoomPoint.scale-0.1f,currentGameRoomPoint.scale-0.1f);
			
			level.BackClose.DOFade(currentGameRoomPoint.alpha,0.1f);
			
			if(currentGameRoomPoint.id==0) {
				LevelButtonPointZero=level;
			}
		}

		LevelButtonPointZero.transform.SetAsLastSibling();

		showButtonBossFight(dataSaveEpisode.isBossFight);

		newLevelAnimated();
		showActiveBonus(dataSaveEpisode);
	}

    void initUI()
    {

	    Back.sprite=Resources.Load<Sprite>("Materials/Back/GameRoomBack" + episode);

	    Key.sprite = spriteCollection.getAtlas("GameRoom"+episode).GetSprite("Key");
	    KeySlot.sprite = spriteCollection.getAtlas("GameRoom"+episode).GetSprite("SlotKey");
	    BonusSlot.sprite = spriteCollection.getAtlas("GameRoom"+episode).GetSprite("SlotBonus");
		KeyPrev.sprite = spriteCollection.getAtlas("GameRoom"+episode).GetSprite("ButtonPrev");
		KeyNext.sprite = spriteCollection.getAtlas("GameRoom"+episode).GetSprite("ButtonNext");
		ButtonPLay.sprite = spriteCollection.getAtlas("GameRoom"+episode).GetSprite("ButtonPlay");
		ButtonBossFight.sprite = spriteCollection.getAtlas("GameRoom"+episode).GetSprite("ButtonBossFight");
		ButtonHome.sprite = spriteCollection.getAtlas("GameRoom"+episode).GetSprite("ButtonHome");
		CoinsSlotImage.sprite= spriteCollection.getAtlas("GameRoom"+episode).GetSprite("CoinsBar");
		
		ButtonPlayText.text = Singleton<GameManager>.Instance.localization.getText("Play");
		ButtonBossFightText.text = Singleton<GameManager>.Instance.localization.getText("BossFight");
	    
    }

    /// <summary>
    /// When the bonus level is passed, only the open-slot sprite is set and bonusButton.isActive is
    /// left untouched. Otherwise the closed sprite shows and the button is enabled only if the
    /// bonus level is open.
    /// </summary>
    void showActiveBonus(DataSaveEpisode dataSaveEpisode)
    {
	    if (dataSaveEpisode.BonusLevelPassed)
	    {
		    progressBar.slotBonus.sprite= spriteCollection.getAtlas("GameRoom"+episode).GetSprite("SlotBonus");
	    }
	    else
	    {
		    progressBar.slotBonus.sprite= spriteCollection.getAtlas("GameRoom"+episode).GetSprite("SlotBonusClose");
		    progressBar.bonusButton.isActive = dataSaveEpisode.BonusLevelOpen;
	    }
    }
    
	void showButtonBossFight(bool Active)
	{
		ButtonFight.SetActive(Active);
	}

	public void prev() {
		if(!isMotion)
			motion(false);
	}

	public void next() {
		if(!isMotion)
			motion(true);
	}

	/// <summary>
	/// levels is built in gameRoomPoints order, so during binding levels[i] pairs with
	/// saveLevels[i] and with progressBarSlots[i].
	/// </summary>
	public void createLevelButtons() {
		levels = new List<LevelButton>();
		for(int i = 0; i < gameRoomPoints.Length; i++) {
			GameObject levelObject = factoryPanel.CreateObject("LevelButton"+episode, null);
			LevelButton level = levelObject.GetComponent<LevelButton>();
			level.setIdGamePointRoomOnStart(gameRoomPoints[i].id);
			level.setIdGamePointRoomOnComplete();
			levels.Add(level);
		}
	}

	

	/**
	 * 1) инициализируем кнопки котакомб данными, что есть открыт, закрыт
	 * 1.1) Указать id левела кнопку которого нужно прокачать на единицу
	 * 
	 * 2) Заполнение слотов прогрессбара 
	 */
	public void bindLevelToGameRoomPoints(DataSaveEpisode levelData) {
		// A zero selectedLevel is replaced by 1 + (episode - 1) * 21, so episode 3 gives 43.
		if(levelData.selectedLevel ==0)
		{
			levelData.selectedLevel = 1 + (episode-1) * 21;
		}
		
		
		for(int i = 0; i < gameRoomPoints.Length; i++) {
			// saveLevels needs at least as many entries as gameRoomPoints.
			DataSaveLevel level = levelData.saveLevels[i];
			levels[i].init(level, level.type,this);

			if(level.id== levelData.selectedLevel) {
				idOpenLevel = i+1;
			}
			
			// Only PASSED levels light their progress slot; OPEN and CLOSED both leave it
			// inactive.
			if(level.type==DataSaveLevel.PASSED) {
				progressBar.progressBarSlots[i].init(level.id,true);
			}
			else
			{
				progressBar.progressBarSlots[i].init(level.id,false);
			}
		}
		
		
		// если был выигран последний бой
        if (Singleton<GameManager>.Instance.state == GameState.Win)
        {
            // подкручивание id на 1
            levelData.selectedLevel += 1;
            // Start calls this method directly only outside a win, so this bump applies when
            // bindLevelToGameRoomPointsWin falls back here because gameCache.newLevel is false.
            // The selected level and the front button then both advance by one.
            idOpenLevel += 1;
        }
	}

	/**
	 * 1) инициализируем кнопки котакомб данными, что есть открыт, закрыт
	 * 1.1) Указать id левела кнопку которого нужно прокачать на единицу
	 * 
	 * 2) Заполнение слотов прогрессбара 
	 */
	void bindLevelToGameRoomPointsWin(DataSaveEpisode levelData) {
		// With gameCache.newLevel set, levels are classified by id against gameCache.level: the
		// match becomes OPEN and the current button, lower ids become PASSED with lit slots, and
		// higher ids become CLOSED. The matching slot starts inactive so that newLevelAnimated can
		// activate it.
		GameCache gameCache = Singleton<GameManager>.Instance.gameCache;
		if(gameCache.newLevel) {
			for(int i = 0; i < gameRoomPoints.Length; i++) {
				DataSaveLevel level = levelData.saveLevels[i];
				if(level.id == gameCache.level) {
					// проверка на последний левел, ращрешаем сразу босса
					if((i+1) == gameRoomPoints.Length) {
						// The last button has no next one, so openBoss sends newLevelAnimated
						// straight to the boss sequence.
						openBoss = true;
					} else {
						newLevel = true;
						nextLevelButton = levels[i+1];
						// The following level id is saved as selected, and the profile is written
						// at once, before the animation runs.
						nextLevelButton.setSelectedLevel(level.id+1);
					}
					idOpenLevel = i+1;
					levels[i].init(level, DataSaveLevel.OPEN,this);
					currentLevelButton = levels[i];
					currentProgressBar = progressBar.progressBarSlots[i];
					currentProgressBar.init(level.id,false);
				} else if (level.id < gameCache.level) {
					levels[i].init(level, DataSaveLevel.PASSED,this);
					progressBar.progressBarSlots[i].init(level.id,true);
				} else {
					progressBar.progressBarSlots[i].init(level.id,false);
					levels[i].init(level, DataSaveLevel.CLOSED,this);
				}
			}
		} else {
			bindLevelToGameRoomPoints(levelData);
		}
	}

	/// <summary>
	/// With openBoss, the current button opens and the boss sequence starts 1.2 s later. With
	/// newLevel, the ring steps forward at 1.2 s and the next button unlocks at 3.7 s (1.2 + 2.5).
	/// With neither flag, an open boss that has not been fought starts directly; otherwise input is
	/// released at once.
	/// </summary>
	void newLevelAnimated() {
		if(openBoss) {
			currentLevelButton.opened();
			currentProgressBar.activated();
			DOVirtual.DelayedCall(1.2f, () => { 
				bossFightClick();
			});

			// если есть что открыть еще и босса не сделать открытым
		}
		else if(newLevel) {
			currentLevelButton.opened();
			currentProgressBar.activated();
			
			DOVirtual.DelayedCall(1.2f, () => { 
				motion(true);
			});
			
			DOVirtual.DelayedCall(1.2f+TIME_MOTION_SARCOFAG, () => { 
				// открытие следующего левела с задержкой
				nextLevelButton.activated();

				// если была открыта кнопка
				if(CheckBoosterUnlocked()) {
					// A booster popup keeps input locked for one more second. checkBonusLevel runs
					// only when no popup was shown, and if it launches the bonus scene, the lock
					// is not released here.
					DOVirtual.DelayedCall(1.0f, () => {
						isMotion = false;
					});
				} else if(!checkBonusLevel()) {
					isMotion = false;
				}
				
				if(dataSaveEpisode.isBossOpen && !dataSaveEpisode.isBossFight) {
					bossFightClick();
				}
			});
		} 
		else if(dataSaveEpisode.isBossOpen && !dataSaveEpisode.isBossFight) {
			bossFightClick();
		}
		else
		{
			isMotion = false;
		}
		
	}

	/// <summary>
	/// Returns true only when the user has no standard wins counted on User.CurrentLevel and
	/// BaseBooster has unlock data for that level; it shows the popup itself.
	/// </summary>
	bool CheckBoosterUnlocked() {
		int currentLevel = Singleton<GameManager>.Instance.User.CurrentLevel;
		int winLevels = Singleton<GameManager>.Instance.User.levelProgress.getCountWinLevel(currentLevel, BaseLevel.TYPE_STANDART);
		if(winLevels == 0) {
			BoosterUnlockedData boosterUnlocked = BaseBooster.getBoosterUnlocked(currentLevel);
			if(boosterUnlocked!=null) {
				popUpManager.show("BoosterUnlocked",false,null, boosterUnlocked);
				return true;
			}
		}

		return false;
	}

	public void activate() {
		progressBar.progressBarSlots[0].activated();
	}

	/// <summary>
	/// Each button tweens along a two-point linear path to its neighbour point over
	/// TIME_MOTION_SARCOFAG, scaling and fading to that point's values. IdGamePointRoom is updated
	/// in OnStart, so during the tween it already names the destination. onMotionComplete follows
	/// after the same duration.
	/// </summary>
	public void motion(bool forward = true) {
		isMotion = true;
		Singleton<GameManager>.Instance._soundManager.playSound(SoundManager.SOUND_SARCOFAG_MOVE);
		foreach (var level in levels)
		{
			var path = getPath(level.IdGamePointRoom, forward);

			GameRoomPoint gameRoomPointNext = getNextGameRoomPoint(level.IdGamePointRoom, forward);

			//устанавливаем левелы на фон либо на передний план
			if (Array.IndexOf(idForeGround,gameRoomPointNext.id) >= 0)
			{
				level.transform.SetParent(rootForForeground.transform, false);
				level.startDust();
			}
			else
			{
				level.transform.SetParent(rootForBackground.transform, false);
			}

			level.transform.DOScale(gameRoomPointNext.scale - 0.1f, TIME_MOTION_SARCOFAG);
			level.BackClose.DOFade(gameRoomPointNext.alpha,TIME_MOTION_SARCOFAG);

			level.transform.DOPath(path, TIME_MOTION_SARCOFAG, PathType.Linear, PathMode.Full3D, 10)
				.OnStart(() => { level.setIdGamePointRoomOnStart(gameRoomPointNext.id); })
				.OnComplete(() =>
				{
					level.setIdGamePointRoomOnComplete();
				});

		}

		DOVirtual.DelayedCall(TIME_MOTION_SARCOFAG, onMotionComplete);
	}

	/// <summary>
	/// After an unlock step, newLevel is only cleared, which leaves the release of isMotion to the
	/// later callback in newLevelAnimated; a plain step releases it here.
	/// </summary>
	private void onMotionComplete()
	{
		foreach (var level in levels)
		{
			level.setActiveButton();
		}

		if (newLevel)
		{
			newLevel = false;
		}
		else
		{
			isMotion = false;
		}
	}


	// после новой кнопки и открытой кнопки, проверяем не требуется ли в данном левеле бонусной игры
	bool checkBonusLevel() {
		// Finds the first GameRoom tutorial for this episode that has not run. It is marked run
		// and the profile is saved before the cache is set up for a bonus game, and InGame loads
		// 1.5 s later. Returning true tells newLevelAnimated to keep input locked.
		List<UserTutorial> utList = Singleton<GameManager>.Instance.User.userTutorials;
		if(utList.Count > 0) {
			for(int i = 0; i < utList.Count; i++) {
				if(utList[i].type == TutorialType.GameRoom && utList[i].id == episode && !utList[i].run)
				{
					utList[i].run = true;
					Singleton<GameManager>.Instance.gameCache.reset();
					Singleton<GameManager>.Instance.profileManager.saveCurrentProfile();

					Singleton<GameManager>.Instance.gameCache.type = BaseLevel.TYPE_BONUS;
					Singleton<GameManager>.Instance.state = GameState.InGame;

					DataSaveEpisode dataSaveEpisode = Singleton<GameManager>.Instance.User.getSaveEpisode(episode);
					dataSaveEpisode.selectedLevel = Singleton<GameManager>.Instance.User.CurrentLevel;

					DOVirtual.DelayedCall(1.5f, () => { popUpManager.LoadScene("InGame"); });

					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Point ids are used directly as gameRoomPoints indices. Backward goes from id to id + 1, with
	/// 19 going to 0; forward goes from id to id - 1, with 0 going to 19.
	/// </summary>
	public Vector3[] getPath(int id, bool forward = true) {
		if(!forward) {
			if(id == 19)
				return new Vector3[] {gameRoomPoints[id].position.position, gameRoomPoints[0].position.position};
			else
				return new Vector3[] {gameRoomPoints[id].position.position, gameRoomPoints[id + 1].position.position};
		}

		if(id == 0)
			return new Vector3[] {gameRoomPoints[id].position.position, gameRoomPoints[19].position.position};
		else
			return new Vector3[] {gameRoomPoints[id].position.position, gameRoomPoints[id - 1].position.position};
	}

	public GameRoomPoint getNextGameRoomPoint(int id, bool forward = true) {
		if(!forward) {
			// Backward subtracts 19 from ids at or above 19, so 19 gives index 0. Forward adds 19
			// to ids at or below 0, so 0 gives 19 and -2 gives 17; Start relies on this for
			// negative shifted ids.
			if(id >= 19)
				return gameRoomPoints[id - 19];
			else
				return gameRoomPoints[id + 1];
		}

		if(id <= 0)
			return gameRoomPoints[19 + id];
		else
			return gameRoomPoints[id - 1];
	}

	public void startLevel() {
		if(isMotion) return;

		Singleton<GameManager>.Instance.state = GameState.InGame;
		Singleton<GameManager>.Instance.gameCache.reset();

		// In a standard fight, only the button on point id 0 is asked to start, and it still
		// checks its own lock. A boss fight loads only when searchLevelBoss returns a positive
		// level.
		if(typeFight == BaseLevel.TYPE_STANDART) {
			foreach (var level in levels)
			{
				if (level.IdGamePointRoom == 0)
				{
					level.startLevel();
				}
			}
		}
		else if(typeFight == BaseLevel.TYPE_BOSS) {
			int boss = Singleton<GameManager>.Instance.levelManager.searchLevelBoss(episode);

			if(boss > 0) {
				GameCache gameCache = Singleton<GameManager>.Instance.gameCache;
				gameCache.level = boss;
				gameCache.newLevel = false;
				gameCache.type = BaseLevel.TYPE_BOSS;
				popUpManager.LoadScene("InGame");
			}
		}
	}

	public void LoadSceneMap() {
		if(isMotion) return;
		Singleton<GameManager>.Instance.state = GameState.Map;
		popUpManager.LoadScene("Map");
	}

	public void bonusClick() {
		if(isMotion) return;

		Singleton<GameManager>.Instance.gameCache.type = BaseLevel.TYPE_BONUS;
		Singleton<GameManager>.Instance.gameCache.newLevel = false;
		Singleton<GameManager>.Instance.state = GameState.InGame;

		popUpManager.LoadScene("InGame");
	}

	public void bossFightClick() {
		// Input stays locked until the altar finishes rising in ShowAltar. This object shakes for
		// 6 s while each button moves to local y -1000 over 3 s and is then deactivated; ShowAltar
		// is invoked by name after the same 3 s.
		isMotion = true;
		ButtonBossFight.gameObject.SetActive(false);
		prevButton.SetActive(false);
		nextButton.SetActive(false);

		transform.DOShakePosition(6f, 5, 20, 90, false, false);

		foreach (var level in levels)
		{
			level.transform.DOLocalMoveY(-1000f, 3f, false)
				.OnComplete(() => { level.gameObject.SetActive(false); });
		}

		Invoke("ShowAltar", 3f);
	}

	public void ShowAltar() {
		Singleton<GameManager>.Instance._soundManager.playMusic(SoundManager.MUSIC_INGAME_BOSS);

		// The altar is placed 500 units below its saved position and tweened back up over 3 s;
		// only then do its effects play and input unlock.
		Vector3 position = altar.transform.localPosition;
		altar.init();
		
		altar.transform.localPosition = new Vector3(position.x, position.y - 500f, position.z);
		altar.gameObject.SetActive(true);
		altar.transform.DOLocalMove(position, 3, false).OnComplete(() => {
			altar.altarAll.Play();
			altar.altar2.Play();
			altar.onFire();
			isMotion = false;
		});

		// typeFight switches at once, but startLevel stays blocked by isMotion until the rise
		// completes.
		typeFight = BaseLevel.TYPE_BOSS;
	}

	private void OnDestroy() {
		if(gameRoomAchievementsManager != null) {
			gameRoomAchievementsManager.dispose();
			gameRoomAchievementsManager = null;
		}
		// Kills tweens whose target is this transform, such as the shake from bossFightClick;
		// button tweens target their own transforms.
		transform.DOKill();
	}
}
