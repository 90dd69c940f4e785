/*
 * Shows the level-lost window. init localizes the header and button and shows a picture for the
 * current episode. Each button acts only once, through the shared isPressButton latch, and then
 * closes the window. Replay resets the board in place. The map and game-room buttons store a scene
 * loader in onHide, so the scene changes only after the window's hide completes.
 */
using UnityEngine;
using Adic;
using UnityEngine.UI;

public class LevelFailed : BaseWindow
{
	[Inject]
	private FactoryPanel factory;
	[Inject]
	private PopUpManager popUpManager;
	[Inject]
	private SpriteAtlasCollection spriteAtlas;

	public Text LevelFailedHeader;
	public TMPro.TMP_Text ButtonText;
	public UnityEngine.UI.Image failImage;
	
	public override void Awake()
	{
		MonoInjectionExtension.Inject(this);
		base.Awake();
	
	}
	
	public override void init(object[] prms)
	{
		base.init(prms);
		// Makes sure the "UIWindow" atlas is loaded from its resource path before the sprite
		// lookup below reads it.
		spriteAtlas.checkAtlas("UIWindow", "Materials/UIWindow");

		int episode = Singleton<GameManager>.Instance.gameCache.episode;
		// The picture name is the prefix plus the current episode number; for example, episode 3
		// gives "LevelFailedPicture3".
		string textureLoseName = "LevelFailedPicture" + episode.ToString();
		LevelFailedHeader.text = Singleton<GameManager>.Instance.localization.getText("LooseLevelHeader");
		ButtonText.text = Singleton<GameManager>.Instance.localization.getText("Replay");

		failImage.sprite = spriteAtlas.getAtlas("UIWindow").GetSprite(textureLoseName);
        soundOpenName = SoundManager.SOUND_WINDOW_OPEN_LOSE;
	}

	public void RetryButtonClick()
	{	
		if(!isPressButton)
		{
			isPressButton = true;
			// Replay state is cleared first, then the board is reset, and only after that does
			// onAddedToStage set the board up again.
			Singleton<GameManager>.Instance.gameCache.resetReplay();
			Singleton<GameManager>.Instance.board.resetBoard();
			Singleton<GameManager>.Instance.board.onAddedToStage();
			OnDeactivated(false);
		}
	}

	public void GoToMap()
	{
		if(!isPressButton)
		{
			isPressButton = true;
			// The scene load is deferred through onHide instead of being called here, so it runs
			// when the window finishes hiding.
			onHide = LoadSceneMap;
			OnDeactivated(false);
		}
	}

	public void GoToGameRoom()
	{
		if(!isPressButton)
		{	
			isPressButton = true;
			
			onHide = LoadSceneGameRoom;
			
			OnDeactivated(false);
		}
	}

	public void LoadSceneMap()
	{
		
		popUpManager.LoadScene("Map", true);
	}
	
	public void LoadSceneGameRoom()
	{
		
		popUpManager.LoadScene("GameRoom", true);
	}
}
