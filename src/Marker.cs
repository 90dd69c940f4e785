/*
 * A grass marker under a cell's piece, with one or two layers. Type is always "GrassMarker", while
 * _typeMarker keeps the requested kind and picks the sprite. A two-layer marker therefore shows
 * its own art until a hit leaves it alive.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Marker : BaseGemObject
{
	public string _typeMarker;

	public override string TextureName => Type;

	public override void init(int Row, int Col, string Color = null, string Type = null)
	{
		base.init(Row, Col, Color, Type);
		ObjectScore = 200;
		color = string.Empty;
		canMove = false;
		canSwap = false;
		canMatch = false;
		_typeMarker = Type;
		this.Type = "GrassMarker";
		soundDestroyedName = SoundManager.SOUND_EXSPLOTION_MARKER;
		// Here Type is the parameter, not the property. "GrassMarker" needs one match to destroy;
		// any other kind needs two.
		if (Type == "GrassMarker")
		{
			MatchToDestroy = 1;
		}
		else
		{
			MatchToDestroy = 2;
		}
		SetImage();
		SetSettingsAnimation();
	}

	public override void SetImage()
	{
		imageGem.sprite = _board.spriteCollection.getAtlas("BaseGemObject").GetSprite(_typeMarker);
		imageGem.SetNativeSize();
	}

	public override void Remove()
	{
		// Only clears the slot if it still points to this marker.
		if (_board.gemArray[row, col].marker == this)
		{
			_board.gemArray[row, col].marker = null;
		}
	}

	public override void Destroyed()
	{
		base.Destroyed();
		// A surviving marker falls back to the single-layer sprite and clears _destroyed. For
		// example, with MatchToDestroy at 2, a countMatch of 1 keeps it alive.
		if (countMatch < MatchToDestroy)
		{
			_typeMarker = "GrassMarker";
			SetImage();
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
		settingAnimation.AnimationName = "Marker1";
		settingAnimation.Prefix = "Marker1_";
		return base.getSettingAnimation();
	}
}
