/*
 * Shows one tutorial step: localized text, a hand pointer and a board, placed from the step's
 * normalised coordinates. Coordinates become offsets from the centre, scaled to a 1440×1080
 * layout, and booster steps move the hand to the booster slot. startHand replaces any running
 * tween with an endless back-and-forth hand motion, and the overlay builds the step's mask.
 * OnDestroy kills the hand tween.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TMPro;
using System;

public class TutorialView : MonoBehaviour
{
	public Image imageHand;
	public Image imageTutorBoard;
	public ButtonSound buttonSkip;
	public TMP_Text buttonSkipText;
	public OverlayMask overlay;
	public TMP_Text tutorial_text;
	public GameObject rootFortouch;
	public GameObject rootForMask;
	public TutorialStep _step;
	public ButtonSound buttonOK;
	public TMP_Text buttonOKText;

	// Use this for initialization
	public void Start ()
	{
		buttonSkipText.text = GameManager.Instance.localization.getText("Skip");
	}
	
	public void ShowView(TutorialStep step, int tutorialID = 0)
	{
		float x = 0, y = 0, boardX = 0, boardY = 0;
		_step = step;
		// Tutorial 1 hides the skip button; other tutorials leave it as it was.
		if(tutorialID == 1)
			buttonSkip.gameObject.SetActive(false);

		// Keys look like "text_1_3"; an empty result keeps the previous text.
		string text = GameManager.Instance.localization.getText(string.Format("text_{0}_{1}", tutorialID, step.stepID));
		if(!string.IsNullOrEmpty(text))
			tutorial_text.text = text;
			
		// Both branches give handX − 0.5, for example 0.25 → −0.25 and 0.75 → 0.25; the Y branches
		// both give 0.5 − handY, so 0.2 → 0.3, which puts a low Y higher on screen.
		if(step.handX <= 0.5)
			x = step.handX - 0.5f;
		else
			x = 0.5f - (1-step.handX);
		
		if(step.handY <= 0.5)
			y = 0.5f - step.handY;
		else
			y = 1 - step.handY - 0.5f;

		if(step.boardX <= 0.5)
			boardX = step.boardX - 0.5f;
		else
			boardX = 0.5f - (1-step.boardX);
		
		if(step.boardY <= 0.5)
			boardY = 0.5f - step.boardY;
		else
			boardY = 1 - step.boardY - 0.5f;
		
		var scale = imageHand.transform.localScale;
		// A handFlipX of −1 makes scale.x positive with a top-left pivot; any other value makes it
		// negative with a top-right pivot, and nothing changes when the sign already matches.
		if(step.handFlipX == -1)
		{
			if(scale.x < 0)
			{
				scale.x *= -1;
				imageHand.transform.localScale = scale;
				imageHand.rectTransform.pivot = new Vector2(0, 1);
			}
		}
		else
		{
			if(scale.x > 0)
			{
				scale.x *= -1;
				imageHand.transform.localScale = scale;
				imageHand.rectTransform.pivot = new Vector2(1, 1);
			}
		}
		
		// Offsets in the −0.5..0.5 range map to ±720 horizontally and ±540 vertically.
		imageHand.transform.localPosition = new Vector3(x * 1440, y * 1080);
		imageTutorBoard.transform.localPosition = new Vector3(boardX * 1440, boardY * 1080);

		if(step.Type == Tutorial.TUTORIAL_TYPE_BOOSTER)
		{
			var board = GameManager.Instance.board;
			var boosterSlot = board.PanelBoosters.getBoosterSlot(step.mask[0].key);
			// The hand takes the slot's world position and is then moved left by one hand width.
			imageHand.transform.position = boosterSlot.transform.position;
			Vector3 pos = imageHand.transform.localPosition;
			pos.x -= imageHand.rectTransform.sizeDelta.x * 1;
			imageHand.transform.localPosition = pos;
		}
		
		startHand();
		overlay.createMask(_step.mask, step.Type);
	}

	private void startHand()
	{
		// Killing first stops tweens from stacking; the tween starts from the position that
		// ShowView has just set.
		imageHand.transform.DOKill();
		Vector3 pos = imageHand.transform.localPosition;
		if(_step.vertical)
			pos.y -= 30;
		else
			pos.x -= 30;
		// A loop count of −1 repeats forever, moving 30 units over 0.8 s and back.
		imageHand.transform.DOLocalMove(pos, 0.8f).SetLoops(-1, DG.Tweening.LoopType.Yoyo).SetEase(DG.Tweening.Ease.Linear);
	}

	public void ShowOk()
	{
		buttonOKText.text = GameManager.Instance.localization.getText("MapContinue");
		buttonSkip.gameObject.SetActive(false);
		buttonOK.gameObject.SetActive(true);
	}
		
	void OnDestroy()
    {
        imageHand.transform.DOKill();
    }
}
