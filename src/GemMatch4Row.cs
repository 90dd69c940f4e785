/*
 * The row-clearing bonus gem, a movable, matchable gem drawn as "match_4_row_" plus its colour.
 * When destroyed, it plays the line sound and fires ComboMatchEffect.RowDestruction on itself
 * before the base destroy logic runs.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GemMatch4Row : BaseGemObject
{
	public override string TextureName => "match_4_row_" + color;

	public override void init(int Row, int Col, string Color = null, string Type = null)
	{
		base.init(Row, Col, Color, Type);
		ObjectScore = 40;
		canMove = true;
		canSwap = true;
		canMatch = true;
		canDestroyMarker = true;
		this.Type = "match_4_row";
		SetImage();
	}

	public override void Destroyed()
	{
		Singleton<GameManager>.Instance._soundManager.playSound(SoundManager.SOUND_EXSPLOTION_COMBO_LINE);
		ComboMatchEffect.RowDestruction(this);
		base.Destroyed();
	}
}
