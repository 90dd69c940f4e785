/*
 * Options window bound to the current profile's options object. init localizes the labels, then
 * reflects the saved game mode, the volumes, the cursor choice and the screen's fullscreen state
 * in the check boxes and sliders. Each control handler writes straight to that options object and
 * to the live system it affects: the sound manager, the cursor, the screen or GameManager's game
 * mode. The profile is saved only in onClose. onGameMode closes this window and opens the separate
 * "GameMode" window once the hide completes.
 */
using UnityEngine;
using Adic;
using UnityEngine.UI;

public class PanelOptions : BaseWindow 
{
    

	[Inject]
	private PopUpManager popUpManager;
	/// <summary>
	/// Local mirror of options.SystemCursor. It is toggled first, then applied, then copied back to
	/// options.
	/// </summary>
	private bool SystemCursor;
	public UnityEngine.UI.Image CheckBoxCursor;
	/// <summary>
	/// Local mirror of the fullscreen state, seeded in init from Screen.fullScreen rather than from
	/// the profile.
	/// </summary>
	private bool FullScreen;
	public UnityEngine.UI.Image CheckBoxFullScreen;
	public UnityEngine.UI.Slider sliderSound;
	public UnityEngine.UI.Slider sliderMusic;
	public Options options;
	public UnityEngine.UI.Image CheckBoxRelaxMode;
	public UnityEngine.UI.Image CheckBoxCasualMode;
	public UnityEngine.UI.Image CheckBoxExpertMode;
    public Text headerText;
    public TMPro.TMP_Text soundText;
    public TMPro.TMP_Text MusicText;
    public TMPro.TMP_Text FullScreenText;
    public TMPro.TMP_Text SystemCursorText;
    public TMPro.TMP_Text GameModeText;
    public TMPro.TMP_Text CasualText;
    public TMPro.TMP_Text RelaxText;
    public TMPro.TMP_Text ExpertText;
    public TMPro.TMP_Text ButtonCloseText;
	/// <summary>
	/// Mode shown by the check boxes. It starts at the enum's default, and each set*Mode method
	/// compares against it to skip redundant check box updates.
	/// </summary>
	private GameMode gameMode;


    public override void Awake()
    {
        MonoInjectionExtension.Inject(this);
        base.Awake();
    }

    public override void init(object[] prms)
    {
      	base.init(prms);

       

        LocalizationManager localize = Singleton<GameManager>.Instance.localization;
        headerText.text = localize.getText("Options");
        soundText.text = localize.getText("Sound");
        MusicText.text = localize.getText("Music");
        FullScreenText.text = localize.getText("Fullscreen");
        ButtonCloseText.text = localize.getText("CloseButton");
        SystemCursorText.text = localize.getText("SystemCursor");
        // Some text fields may be unassigned, so they are null-checked. A saved mode is applied
        // only when its label exists.
        if(GameModeText != null)
        {
            GameModeText.text = localize.getText("DifficultyModeHeader");
        }

        options = Singleton<GameManager>.Instance.profileManager.profile.options;
        // Each mode setter also calls ChangeGameMode, so opening the window pushes the saved mode
        // to GameManager again.
        if(CasualText != null && options.gameMode == GameMode.Casual)
        {
            setCasualMode();
          
            
        }
		if(RelaxText != null && options.gameMode == GameMode.Relax)
		{
            setRelaxMode();
		}
		if(ExpertText != null && options.gameMode == GameMode.Expert)
		{
           setExpertMode();
		}
		// None has no setter: all three check boxes are hidden and GameManager is not called.
		if(options.gameMode == GameMode.None)
		{
			setNoneGameMode();
		}
        
		sliderMusic.value = options.VolumeMusic;
		sliderSound.value = options.VolumeSound;
        SystemCursor = options.SystemCursor;
        SetSystemCursor();

        FullScreen = Screen.fullScreen;
        SetFullScreen();
    }

   
    private void setNoneGameMode()
    {
        CheckBoxRelaxMode.gameObject.SetActive(false);
        CheckBoxCasualMode.gameObject.SetActive(false);
        CheckBoxExpertMode.gameObject.SetActive(false);
    }

    public void onChangeCursor()
    {
        // The value is flipped, applied to Unity's cursor and the check box, then stored in
        // options. It reaches disk only when onClose saves the profile.
        SystemCursor = !SystemCursor;
        SetSystemCursor();
        options.SystemCursor = SystemCursor;
    }

    public void SetSystemCursor()
    {
        if(SystemCursor)
        {
            // A null texture restores the hardware system cursor.
            UnityEngine.Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        }
        else
        {

            Texture2D cursorTexture = Resources.Load<Texture2D>("Materials/Cursor");
            // ForceSoftware draws the loaded texture as a software cursor, with its hotspot at the
            // top-left corner.
            UnityEngine.Cursor.SetCursor(cursorTexture, Vector2.zero, CursorMode.ForceSoftware);
            
        }
        // The check box is shown while the system cursor is in use.
        CheckBoxCursor.gameObject.SetActive(SystemCursor);
    }

    public void onChangeFullScreen()
    {
        FullScreen = !FullScreen;
        SetFullScreen();
        // Entering fullscreen uses the monitor's current resolution. Leaving it shrinks both sides
        // to 10/12 of that, dividing first: 1920x1080 becomes 1600x900.
        if(FullScreen)
        {
            
            var res = Screen.currentResolution;
            Screen.SetResolution(res.width,Screen.currentResolution.height, true);
        }
        else
        {
            var res = Screen.currentResolution;

            Screen.SetResolution(res.width/12*10,Screen.currentResolution.height/12*10, false);
        }
        Debug.Log(Screen.currentResolution);
    }

    public void SetFullScreen()
    {
        CheckBoxFullScreen.gameObject.SetActive(FullScreen);
    }

    public void changeVolumeMusic()
    {
        
        // The volume is written both to the profile options and to the live sound manager, so the
        // change is heard immediately.
        options.VolumeMusic = sliderMusic.value;
		Singleton<GameManager>.Instance._soundManager.VolumeMusic = sliderMusic.value;
    }

    public void changeVolumeSound()
    {
        options.VolumeSound = sliderSound.value;
		Singleton<GameManager>.Instance._soundManager.VolumeSound = sliderSound.value;
		// A default button sound plays at the new volume as feedback on each change.
		Singleton<GameManager>.Instance._soundManager.playSoundOnce(SoundManager.SOUND_BUTTON_DEFAULT);
    }

    public void setRelaxMode()
    {
      // The check boxes change only when the mode differs, but ChangeGameMode below runs on every
      // call, including repeats of the current mode.
      if(gameMode != GameMode.Relax)
      {
           gameMode = GameMode.Relax;
           CheckBoxRelaxMode.gameObject.SetActive(true);
           CheckBoxCasualMode.gameObject.SetActive(false);
           CheckBoxExpertMode.gameObject.SetActive(false);
      }
        ChangeGameMode();
    }
    public void setCasualMode()
    {
        if(gameMode != GameMode.Casual)
        {
            gameMode = GameMode.Casual;
            CheckBoxRelaxMode.gameObject.SetActive(false);
            CheckBoxCasualMode.gameObject.SetActive(true);
            CheckBoxExpertMode.gameObject.SetActive(false);
        }
        ChangeGameMode();
    }
    public void setExpertMode()
    {
       if(gameMode != GameMode.Expert)
       {
            gameMode = GameMode.Expert;
            CheckBoxRelaxMode.gameObject.SetActive(false);
            CheckBoxCasualMode.gameObject.SetActive(false);
            CheckBoxExpertMode.gameObject.SetActive(true);
       }
        ChangeGameMode();
    }

    private void ChangeGameMode()
    {
        Singleton<GameManager>.Instance.changeGameMode(gameMode);
    }

    public void onClose()
    {
        if(!isPressButton)
        {
            isPressButton = true;
            // The options object is persisted here, through the profile save, before the window
            // closes.
            Singleton<GameManager>.Instance.profileManager.saveCurrentProfile();
            OnDeactivated(false);
        }
    }

    public void onGameMode()
    {
        if(!isPressButton)
        {
            isPressButton = true;
            // The GameMode window is opened through onHide, so it appears only once this window's
            // hide completes.
            onHide =openGameMode;
            OnDeactivated(false);
        }
    }
    public void openGameMode()
    {
        popUpManager.show("GameMode", false, null);
    }
}
