/*
 * A fixed coloured blocker that can't move, swap or match, and that boosters or a same-coloured
 * neighbour can remove. Its texture, destroy animation and frame names all append its colour, for
 * example "StaticColorRed" and "AnimationStaticColorRed".
 */
using UnityEngine;
using UnityEngine.UI;

public class StaticColor : BaseGemObject
{
	public override string TextureName => Type + color;

	public override string AnimationDestroyedName
	{
		get
		{
			return "AnimationStaticColor" + color;
		}
		// The getter never reads the stored value; the name always comes from color.
		set
		{
			_AnimationDestroyedName = value;
		}
	}

	public override void init(int Row, int Col, string Color = null, string Type = null)
	{
		base.init(Row, Col, Color, Type);
		ObjectScore = 150;
		this.Type = "StaticColor";
		canMove = false;
		canSwap = false;
		canMatch = false;
		destroyedInNeighboring = true;
		canDestroyByBooster = true;
		soundDestroyedName = SoundManager.SOUND_EXSPLOTION_STATIC_BLOCKER;
		SetImage();
		SetSettingsAnimation();
	}

	public override void NeighborDestructor(BaseGemObject gameObj)
	{
		// Only a destroyed neighbour of the same colour clears it, with no delay. For example, a
		// Red StaticColor ignores a Blue gem destroyed beside it.
		if (gameObj.color == color)
		{
			_board.gemArray[row, col].Destructor(0f);
		}
	}

	public override void SetSettingsAnimation()
	{
		base.SetSettingsAnimation();
		settingAnimation.AtlasName = "StaticColor";
		settingAnimation.StartIndex = 17;
		settingAnimation.EndIndex = 24;
		settingAnimation.layer = 0;
	}

	public override SettingsAnimation getSettingAnimation()
	{
		settingAnimation.AnimationName = "StaticColor" + color;
		settingAnimation.Prefix = "StaticColor" + color + "_";
		return base.getSettingAnimation();
	}
}
