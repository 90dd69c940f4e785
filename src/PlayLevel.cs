/*
 * Play prompt window. Clicking Play hides it. Once the out animation ends, it sets GameManager to
 * level mode at episode 1 and the user's current level, then loads the "InGame" scene.
 * OnAnimationOutEnd is overridden so the window is deactivated or destroyed before onHide runs.
 */
using UnityEngine;
using Adic;
using UnityEngine.UI;

public class PlayLevel : BaseWindow 
{

    public Text buttonText;
    public Text message;

	[Inject]
	private PopUpManager popUpManager;

    public override void init(object[] prms)
    {
        base.init(prms);
        buttonText.text = Singleton<GameManager>.Instance.localization.getText("Play");
        message.text = Singleton<GameManager>.Instance.localization.getText("PlayLevelMessage");
    }

    public override void Awake()
    {
        MonoInjectionExtension.Inject(this);
        base.Awake();
        // Local Z is forced to -3000 while X and Y are kept.
        transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -3000);
    }

    public void onClickPlay()
    {
        onHide = ShowStartLevelPanel;
        OnDeactivated(false);
    }

    public override void OnAnimationOutEnd()
    {
        // With hide set, the object is only deactivated; otherwise it is destroyed. onHide still
        // runs after Destroy, because Unity removes the object at the end of the frame.
        if(hide)
        {
            gameObject.SetActive(false);
        }
        else
        {
            Destroy(gameObject);
        }
        
        if(onHide != null)
        {
            onHide();
        }
    }

    public void ShowStartLevelPanel()
    {
        GameManager gameManager = Singleton<GameManager>.Instance;
        gameManager.type = GameManager.LEVEL_TYPE;
        // The episode is fixed at 1 and the level comes from the user's progress; both are set
        // before the scene load.
        gameManager.gameCache.episode = 1;
        gameManager.gameCache.level = Singleton<GameManager>.Instance.User.CurrentLevel;
		popUpManager.LoadScene("InGame", true);
    }
    
}
