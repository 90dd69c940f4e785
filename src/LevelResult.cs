/*
 * Result window that shows the board's current score. Its OK button resets and restarts the board,
 * then closes the window.
 */
using UnityEngine;
using Adic;
using UnityEngine.UI;

public class LevelResult : BaseWindow {

	public Text ScoreText;

	public override void init(object[] prms)
	{
		base.init(prms);
		ScoreText.text = Singleton<GameManager>.Instance.board._postManager.score.ToString();
	}

	
	public void buttonOK()
	{
		Singleton<GameManager>.Instance.board.resetBoard();
		Singleton<GameManager>.Instance.board.onAddedToStage();
		OnDeactivated(false);
	}
}
