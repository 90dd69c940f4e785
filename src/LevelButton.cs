using UnityEngine.UI;
using DG.Tweening;
using UnityEngine;
using TMPro;
using UnityEngine.Serialization;

/// <summary>
/// One level on the ring. It can be clicked only while at point 0, after setActiveButton has run.
/// </summary>
public class LevelButton : MonoBehaviour {
	private int _idGamePointRoomOnStart;
	
	// ссылка на пункт на карте
	public int IdGamePointRoom;

	private bool _active = false;
	
	public Image BackClose;
	public Image BackOpen;
	public Image BackDone;
  
    public Image BackBoss;
    public Image LockBossOpen;

    public GameObject root;

	public int levelId;
	[FormerlySerializedAs("priveWin")] public int prizeWin;

	public TMP_Text number;

	GameRoomManager gameRoomManager;

	public void init(DataSaveLevel data, string type,GameRoomManager manager) {
		gameRoomManager = manager;

		// The saved side sets the ring point that Start later offsets.
		IdGamePointRoom = data.side;

		levelId = 0+data.id;
		prizeWin = data.priceWin;
		
		if (type == "passed") {
			BackClose.gameObject.SetActive(false);
			BackOpen.gameObject.SetActive(false);
			BackBoss.gameObject.SetActive(false);
			LockBossOpen.gameObject.SetActive(false);
			number.gameObject.SetActive(false);
			
			BackDone.gameObject.SetActive(true);
			
		} else if (type == "open") {
			BackClose.gameObject.SetActive(false);
			BackOpen.gameObject.SetActive(true);
			BackDone.gameObject.SetActive(false);
			BackBoss.gameObject.SetActive(false);
			LockBossOpen.gameObject.SetActive(false);
			number.gameObject.SetActive(true);
			
			// The label is the id modulo 21, so each episode's levels show their position in the
			// episode: 23 shows 2. An id that is a multiple of 21 shows 0.
			number.text = "" + data.id % 21;

		} else if (type == "closed") {
			
			BackClose.gameObject.SetActive(true);
			BackOpen.gameObject.SetActive(false);
			BackDone.gameObject.SetActive(false);
			BackBoss.gameObject.SetActive(false);
			LockBossOpen.gameObject.SetActive(false);
			number.gameObject.SetActive(true);
			
			number.text = "" + data.id % 21;
			
		}
	}

	public void startDust()
	{
	}

	public void setSelectedLevel(int idOpenLevel) {
		levelId = idOpenLevel;
	}
	
	/// <summary>
	/// A move is two steps: store the target here, then apply it with setIdGamePointRoomOnComplete.
	/// </summary>
	public void setIdGamePointRoomOnStart(int id)
	{
		_idGamePointRoomOnStart = id;
	}
	
	public void setIdGamePointRoomOnComplete()
	{
		IdGamePointRoom = _idGamePointRoomOnStart;
	}

	public bool isRoomPoint0()
	{
		return IdGamePointRoom == 0;
	}

	public void setActiveButton()
	{
		_active = isRoomPoint0();
	}

	/// <summary>
	/// Spins the button, then loads its level; levelId may be the one set by setSelectedLevel.
	/// </summary>
	public void startLevel() {
		if(_active == false)
			return;
		
		gameRoomManager.prevButton.gameObject.SetActive(false);
		gameRoomManager.nextButton.gameObject.SetActive(false);
		gameRoomManager.ButtonFight.gameObject.SetActive(false);

		Singleton<GameManager>.Instance._soundManager.playSound(SoundManager.SOUND_SARCOFAG_CHOOSE);

		transform.DOScale(new Vector3(gameRoomManager.gameRoomPoints[0].scale, gameRoomManager.gameRoomPoints[0].scale, gameRoomManager.gameRoomPoints[0].scale), 1f)
			.OnStart(() => {
				root.transform.DORotate(new Vector3(0, 360, 0), 1f);
			}).OnComplete(() => {
				root.transform.DORotate(new Vector3(0, 0, 0), 0.5f);
				int level = levelId;
				

				GameCache gameCache = Singleton<GameManager>.Instance.gameCache;
				gameCache.level = level;
				gameCache.newLevel = false;
				gameCache.type = BaseLevel.TYPE_STANDART;
				gameRoomManager.popUpManager.LoadScene("InGame");
			});
	}

	/// <summary>
	/// true shows the closed back and hides the open back and number; false does the opposite.
	/// </summary>
	void showActiveLevelButton(bool active) {
		BackClose.gameObject.SetActive(active);

		if(!active) {
			BackOpen.gameObject.SetActive(true);
			number.gameObject.SetActive(true);
		} else {
			BackOpen.gameObject.SetActive(false);
			number.gameObject.SetActive(false);
		}
	}

	public void opened() {
		// A button that is not clickable switches at once; a clickable one swells by 0.4 first.
		if(_active == false) {
			showActiveLevelButton(false);
		} else {
			transform.DOScale(new Vector3(gameRoomManager.gameRoomPoints[0].scale + 0.4f, gameRoomManager.gameRoomPoints[0].scale + 0.4f, gameRoomManager.gameRoomPoints[0].scale + 0.4f), 1f)
				.OnComplete(() => {
					showActiveLevelButton(false);
					transform.DOScale(new Vector3(gameRoomManager.gameRoomPoints[0].scale, gameRoomManager.gameRoomPoints[0].scale, gameRoomManager.gameRoomPoints[0].scale), 0.5f);
				});
		}
	}

	public void activate() {
		activated();

		if(_active == true) {
			gameRoomManager.ButtonFight.gameObject.SetActive(true);
			gameRoomManager.prevButton.gameObject.SetActive(false);
			gameRoomManager.nextButton.gameObject.SetActive(false);
		}
	}

	public void activated() {
		showActiveLevelButton(true);
		transform.DOScale(new Vector3(gameRoomManager.gameRoomPoints[0].scale + 0.4f, gameRoomManager.gameRoomPoints[0].scale + 0.4f, gameRoomManager.gameRoomPoints[0].scale + 0.4f), 1f)
			.OnComplete(() => {
				transform.DOScale(new Vector3(gameRoomManager.gameRoomPoints[0].scale , gameRoomManager.gameRoomPoints[0].scale , gameRoomManager.gameRoomPoints[0].scale ), 1.5f);
			});

		Singleton<GameManager>.Instance._soundManager.playSound(SoundManager.SOUND_KRUGLIY);
	}
}
