/*
 * The T-shaped bonus gem, drawn as "match_T" plus its colour with no separator (for example
 * "match_TRed"). Destroying it plays the T explosion sound and fires ComboMatchEffect.TDestruction
 * before the base destroy logic runs.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GemMatchT : BaseGemObject
{
	public override string TextureName => "match_T" + color;

	public override void init(int Row, int Col, string Color = null, string Type = null)
	{
		soundCreateElement = SoundManager.SOUND_CREATE_COMBO;
		base.init(Row, Col, Color, Type);
		canMove = true;
		canSwap = true;
		canMatch = true;
		canDestroyMarker = true;
		this.Type = "match_T";
		ObjectScore = 40;
		SetImage();
	}

	public override void Destroyed()
	{
		Singleton<GameManager>.Instance._soundManager.playSound(SoundManager.SOUND_EXSPLOTION_COMBO_T);
		ComboMatchEffect.TDestruction(this);
		base.Destroyed();
	}
}
