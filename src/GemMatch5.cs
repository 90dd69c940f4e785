/*
 * The five-match bonus gem. It has no colour (color is null), so its texture is just its Type
 * "match_5", and boosters can't destroy it. Destroying it runs DeleteBlocker first.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GemMatch5 : BaseGemObject
{
	public override string TextureName => Type;

	public override void init(int Row, int Col, string Color = null, string Type = null)
	{
		soundCreateElement = SoundManager.SOUND_CREATE_COMBO;
		base.init(Row, Col, Color, Type);
		this.Type = "match_5";
		color = null;
		canMove = true;
		canSwap = true;
		canMatch = true;
		canDestroyByBooster = false;
		canDestroyMarker = true;
		ObjectScore = 100;
		SetImage();
	}

	public override void Destroyed()
	{
		DeleteBlocker();
		base.Destroyed();
	}
}
