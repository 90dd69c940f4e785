/*
 * A fixed blocker with one to six layers, which boosters or neighbouring matches can clear. Type
 * is always "StaticBlocker", while _typeStaticBlocker names the current layer sprite. The
 * requested kind sets MatchToDestroy from 1 (StaticBlocker) up to 6 (StaticSixBlocker). Each hit
 * that leaves layers in place swaps in the sprite for the remaining count and keeps the blocker
 * alive.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class StaticBlocker : BaseGemObject
{
	private string _typeStaticBlocker;

	public override void init(int Row, int Col, string Color = null, string _Type = null)
	{
		base.init(Row, Col, Color, _Type);
		color = string.Empty;
		canSwap = false;
		canMove = false;
		canMatch = false;
		canDestroyByBooster = true;
		destroyedInNeighboring = true;
		soundDestroyedName = SoundManager.SOUND_EXSPLOTION_STATIC_BLOCKER;
		ObjectScore = 100;
		Type = "StaticBlocker";
		// Here _Type is the parameter holding the requested kind, because the Type property was
		// just overwritten.
		if (_Type == "StaticBlocker")
		{
			_typeStaticBlocker = "StaticBlocker";
			MatchToDestroy = 1;
		}
		else if (_Type == "StaticDoubleBlocker")
		{
			_typeStaticBlocker = "StaticDoubleBlocker";
			MatchToDestroy = 2;
		}
		else if (_Type == "StaticTripleBlocker")
		{
			_typeStaticBlocker = "StaticTripleBlocker";
			MatchToDestroy = 3;
		}
		else if (_Type == "StaticQuadBlocker")
		{
			_typeStaticBlocker = "StaticQuadBlocker";
			MatchToDestroy = 4;
		}
		else if (_Type == "StaticFiveBlocker")
		{
			_typeStaticBlocker = "StaticFiveBlocker";
			MatchToDestroy = 5;
		}
		else if (_Type == "StaticSixBlocker")
		{
			_typeStaticBlocker = "StaticSixBlocker";
			MatchToDestroy = 6;
		}
		imageGem.sprite = _board.spriteCollection.getAtlas("BaseGemObject").GetSprite(_typeStaticBlocker);
		imageGem.SetNativeSize();
		SetSettingsAnimation();
	}

	public override void SetImage()
	{
		imageGem.sprite = _board.spriteCollection.getAtlas("BaseGemObject").GetSprite(_typeStaticBlocker);
		imageGem.SetNativeSize();
	}

	public override void Destroyed()
	{
		base.Destroyed();
		if (countMatch < MatchToDestroy)
		{
			// The remaining layers decide the sprite. A StaticTripleBlocker (MatchToDestroy 3) at
			// countMatch 1 has 3 - 1 = 2 left and shows "StaticDoubleBlocker".
			if (MatchToDestroy - countMatch == 5)
			{
				_typeStaticBlocker = "StaticFiveBlocker";
			}
			else if (MatchToDestroy - countMatch == 4)
			{
				_typeStaticBlocker = "StaticQuadBlocker";
			}
			else if (MatchToDestroy - countMatch == 3)
			{
				_typeStaticBlocker = "StaticTripleBlocker";
			}
			else if (MatchToDestroy - countMatch == 2)
			{
				_typeStaticBlocker = "StaticDoubleBlocker";
			}
			else if (MatchToDestroy - countMatch == 1)
			{
				_typeStaticBlocker = "StaticBlocker";
			}
			SetImage();
			// Clearing _destroyed after base.Destroyed is what keeps a layered blocker on the
			// board.
			_destroyed = false;
		}
	}

	public override void SetSettingsAnimation()
	{
		base.SetSettingsAnimation();
		settingAnimation.AtlasName = "Blocker";
		settingAnimation.StartIndex = 17;
		settingAnimation.EndIndex = 24;
		settingAnimation.layer = 0;
	}

	public override SettingsAnimation getSettingAnimation()
	{
		// The name and prefix follow the current layer, so the destroy animation matches the
		// sprite shown.
		settingAnimation.AnimationName = _typeStaticBlocker;
		settingAnimation.Prefix = _typeStaticBlocker + "_";
		return base.getSettingAnimation();
	}
}
