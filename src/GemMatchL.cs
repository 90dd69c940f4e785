/*
 * A bomb gem drawn as "match_L" plus its colour, whose destruction clears the 3×3 square around
 * it. Destroyed visits all nine offsets and passes each one to DestroyBomb. DestroyBomb filters
 * out off-grid or protected cells and destroys the rest after DelayAnimation.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GemMatchL : BaseGemObject
{
	public override string TextureName => Type + color;

	public override void init(int Row, int Col, string Color = null, string Type = null)
	{
		soundCreateElement = SoundManager.SOUND_CREATE_COMBO;
		base.init(Row, Col, Color, Type);
		this.Type = "match_L";
		canMove = true;
		canSwap = true;
		canMatch = true;
		canDestroyMarker = true;
		ObjectScore = 100;
		SetImage();
		AnimationDestroyedName = "AnimationBlast" + color;
		SetSettingsAnimation();
	}

	public void DestroyBomb(int Row, int Col)
	{
		// Skips cells that are off the grid, empty cells, DropElement pieces and the bomb itself.
		// At row 0, col 0, only 4 of the nine positions are on the grid and one of them is the
		// bomb, so three cells are destroyed.
		if (Row >= 0 && Row < _board.CurrentLevel.GetGridHeigth() && Col >= 0 && Col < _board.CurrentLevel.GetGridWidth() && _board.gemArray[Row, Col] != null && _board.gemArray[Row, Col].baseObject != null && _board.gemArray[Row, Col].baseObject.Type != "DropElement" && _board.gemArray[Row, Col].baseObject != this)
		{
			_board.gemArray[Row, Col].Destructor(DelayAnimation);
		}
	}

	public override void Destroyed()
	{
		Singleton<GameManager>.Instance._soundManager.playSound(SoundManager.SOUND_EXSPLOTION_COMBO_T);
		for (int rowOffset = 1; rowOffset >= -1; rowOffset--)
		{
			for (int colOffset = 1; colOffset >= -1; colOffset--)
			{
				DestroyBomb(row + rowOffset, col + colOffset);
			}
		}
		base.Destroyed();
	}

	public override void SetSettingsAnimation()
	{
		base.SetSettingsAnimation();
		settingAnimation.AtlasName = "Bomb";
		settingAnimation.StartIndex = 17;
		settingAnimation.EndIndex = 24;
		settingAnimation.layer = 1;
	}

	public override SettingsAnimation getSettingAnimation()
	{
		settingAnimation.AnimationName = "Bomb" + color;
		settingAnimation.Prefix = "Bomb" + color + "_";
		return base.getSettingAnimation();
	}
}
