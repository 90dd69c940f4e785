/*
 * A vine that lies over a cell's piece instead of taking its place. Init calls LianaOn on the
 * piece at its cell, Destroyed calls LianaOff on it, and Remove clears the cell's liana slot. It
 * can't move, swap or match, and it animates from frames 17 to 24 of the "Blocker" atlas at 12
 * fps.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class Liana : BaseGemObject
{
	public override string TextureName => Type;

	public override void init(int Row, int Col, string Color = null, string Type = null)
	{
		base.init(Row, Col, Color, Type);
		color = string.Empty;
		ObjectScore = 200;
		row = Row;
		col = Col;
		this.Type = "Liana";
		AnimationDestroyedName = "AnimationLiana";
		canMove = false;
		canSwap = false;
		canMatch = false;
		// This later assignment overrides the 200 set above, so a liana scores 100.
		ObjectScore = 100;
		SetImage();
		SetSettingsAnimation();
		_board.getObject(row, col).LianaOn();
		soundDestroyedName = SoundManager.SOUND_LIANA;
	}

	public override void Remove()
	{
		// Checks identity first, so a different liana already placed in the slot is not cleared.
		if (_board.gemArray[row, col].liana == this)
		{
			_board.gemArray[row, col].liana = null;
		}
	}

	public override void Destroyed()
	{
		_board.gemArray[row, col].baseObject.LianaOff();
		base.Destroyed();
	}

	public override void SetSettingsAnimation()
	{
		base.SetSettingsAnimation();
		settingAnimation.AtlasName = "Blocker";
		settingAnimation.PrefabName = "AnimationBaseLiana";
		settingAnimation.StartIndex = 17;
		settingAnimation.EndIndex = 24;
		settingAnimation.fps = 12;
		settingAnimation.layer = 0;
	}

	public override SettingsAnimation getSettingAnimation()
	{
		settingAnimation.AnimationName = "Liana";
		settingAnimation.Prefix = "Liana_";
		return base.getSettingAnimation();
	}
}
