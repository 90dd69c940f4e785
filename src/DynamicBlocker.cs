/*
 * A movable, swappable blocker that neighbouring matches destroy. It has its own explosion sound
 * and takes its destroy animation from frames 17 to 24 of the "Blocker" atlas.
 */
using UnityEngine;
using UnityEngine.UI;

public class DynamicBlocker : BaseGemObject
{
	public override void init(int Row, int Col, string Color = null, string _Type = null)
	{
		base.init(Row, Col, Color, _Type);
		color = string.Empty;
		ObjectScore = 150;
		Type = "DynamicBlocker";
		canMove = true;
		canSwap = true;
		destroyedInNeighboring = true;
		AnimationDestroyedName = "AnimationDynamicBlocker";
		soundDestroyedName = SoundManager.SOUND_EXSPLOTION_DYNAMIC_BLOCKER;
		SetImage();
		SetSettingsAnimation();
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
		// The name and prefix are filled in on every call, just before the base builds the
		// settings.
		settingAnimation.AnimationName = "DynamicBlocker";
		settingAnimation.Prefix = "DynamicBlocker_";
		return base.getSettingAnimation();
	}
}
