/*
 * The plain coloured gem, which is movable, swappable, matchable and collected for boosters. Its
 * texture, destroy animation and animation frame names all come from color. For "Red", the texture
 * is "Red", the destroy animation is "AnimationGemRed" and the frame prefix is "GemRed_".
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Gem : BaseGemObject
{
	public override string TextureName => color;

	public override string AnimationDestroyedName
	{
		get
		{
			return "AnimationGem" + color;
		}
		// This getter never reads back the stored value; it always builds the name from color.
		set
		{
			_AnimationDestroyedName = value;
		}
	}

	public override void init(int Row, int Col, string Color = null, string Type = null)
	{
		soundDestroyedName = SoundManager.SOUND_DESTROYED_GEM;
		base.init(Row, Col, Color, Type);
		this.Type = "Gem";
		row = Row;
		col = Col;
		color = Color;
		canMove = true;
		canMatch = true;
		canSwap = true;
		canDestroyMarker = true;
		collectForBooster = true;
		SetImage();
		SetSettingsAnimation();
	}

	public override void SetSettingsAnimation()
	{
		base.SetSettingsAnimation();
		settingAnimation.PrefabName = "AnimationBaseGem";
		settingAnimation.AtlasName = "TextureAnimation";
		settingAnimation.StartIndex = 17;
		settingAnimation.EndIndex = 24;
	}

	public override SettingsAnimation getSettingAnimation()
	{
		settingAnimation.AnimationName = "Gem" + color;
		settingAnimation.Prefix = "Gem" + color + "_";
		return base.getSettingAnimation();
	}

	public override void Destroyed()
	{
		DeleteBlocker();
		base.Destroyed();
	}
}
