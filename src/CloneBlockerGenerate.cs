/*
 * A fixed, unmatchable board object drawn with its own sprite. The empty Destructor override means
 * destroy requests leave it in place.
 */
using UnityEngine;
using UnityEngine.UI;

public class CloneBlockerGenerate : BaseGemObject
{
	public override void init(int Row, int Col, string Color = null, string Type = null)
	{
		base.init(Row, Col, Color, Type);
		Type = "CloneBlockerGenerate";
		canMove = false;
		canSwap = false;
		canMatch = false;
		soundDestroyedName = SoundManager.SOUND_DROP_COMPLETE;
		imageGem.sprite = _board.spriteCollection.getAtlas("BaseGemObject").GetSprite(Type);
	}

	public override void Destructor(float delay = 0f)
	{
	}
}
