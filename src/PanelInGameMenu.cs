/*
 * Pause menu inside a level, with four buttons. Back resumes play by dispatching
 * BOARD_REMOVE_PAUSE on the board. Options opens the in-game options panel. Replay resets the
 * board. Main menu asks for confirmation before loading the "GameRoom" scene. Each button that
 * acts uses the shared isPressButton latch, so a second click is ignored.
 */
using UnityEngine;
using Adic;
using UnityEngine.UI;

public class PanelInGameMenu : BaseWindow 
{
	[Inject]
	private PopUpManager popUpManager;

	private Board board;
    public TMPro.TMP_Text BackToGameText;
    public TMPro.TMP_Text MainMenuText;
    public TMPro.TMP_Text OptionsText;
    public TMPro.TMP_Text ReplayText;

    public override void Awake()
    {
        MonoInjectionExtension.Inject(this);
        base.Awake();
    }

    public override void init(object[] prms)
    {
        base.init(prms);
        LocalizationManager localize = Singleton<GameManager>.Instance.localization;
        BackToGameText.text = localize.getText("MenuBack");
        MainMenuText.text = localize.getText("MenuMenu");
        OptionsText.text = localize.getText("MenuOptions");
        ReplayText.text = localize.getText("MenuReplay");

    }

	public void onBackToGame()
	{
		if(!isPressButton)
		{
			Singleton<GameManager>.Instance.board.eventDispatcher.dispatchEventWith(BoardEvent.BOARD_REMOVE_PAUSE, false, null);
			isPressButton = true;
			OnDeactivated(false);
		}
	}

	public void onClickMainMenu()
	{
		if(!isPressButton)
		{

			// Opening the confirmation does not set isPressButton, so cancelling it leaves the
			// menu usable.
			PanelConfirmation msBox = popUpManager.ShowOnly("PanelConfirmation", false, GameObject.Find("CanvasWindow").transform, Singleton<GameManager>.Instance.localization.getText("ConfirmationQuitMainMenu")) as PanelConfirmation;
            // GotoMap runs as the confirmation's OK action. It checks and sets this menu's own
            // isPressButton before loading the scene.
            msBox.onOKAction=GotoMap;
			
		}
	}
	public void onClickOptions()
	{
		if(!isPressButton)
		{
			isPressButton = true;
			// The options panel is shown on the "CanvasWindow" canvas, found by name, before this
			// menu closes itself.
			popUpManager.show("OptionsInGame", false, GameObject.Find("CanvasWindow").transform);
			OnDeactivated(false);
		}
	}
	public void onClickReplay()
	{
		if(!isPressButton)
		{	
			isPressButton = true;
			
			OnDeactivated(false);
			Singleton<GameManager>.Instance.board.resetBoard();
			Singleton<GameManager>.Instance.board.onAddedToStage();
		}
	}

    public void GotoMap()
    {
        if(!isPressButton)
        {
            isPressButton = true;
            popUpManager.LoadScene("GameRoom", true);
        }
    }
}
