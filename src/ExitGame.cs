/*
 * Quit confirmation popup. init fills the localized question and the Yes and No labels, and
 * ExitGameButton quits the application.
 */
using Adic;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;

public class ExitGame : BaseWindow
{
	[Inject]
	private PopUpManager popUpManager;

	public TMP_Text TextExit;

	public TMP_Text buttonContinueText;

	public TMP_Text buttonExitText;

	public override void Awake()
	{
		this.Inject();
		base.Awake();
	}

	public override void init(params object[] prms)
	{
		base.init(prms);
		TextExit.text = Singleton<GameManager>.Instance.localization.getText("Exit");
		buttonContinueText.text = Singleton<GameManager>.Instance.localization.getText("No");
		buttonExitText.text = Singleton<GameManager>.Instance.localization.getText("Yes");
	}

	public void ExitGameButton()
	{
		// The latch lets only the first press through, once the open tween has unlocked the
		// buttons.
		if (!isPressButton)
		{
			isPressButton = true;
			Application.Quit();
		}
	}
}
