/*
 * A movable, swappable piece that boosters can't destroy and that is marked immortal. JustKill
 * reports true only when its key is in the board's collector list and isMustBack agrees. Its
 * sprite name is Type plus id, so setting id redraws the piece.
 */
using UnityEngine;
using UnityEngine.UI;

public class DropElement : BaseGemObject
{
	private int _id;

	public int id
	{
		get
		{
			return _id;
		}
		set
		{
			_id = value;
			SetImage();
			imageGem.SetNativeSize();
		}
	}

	/// <summary>
	/// For example, an id of 2 gives "DropElement2". Init draws "DropElement1" directly while _id
	/// is still 0.
	/// </summary>
	public override string TextureName => Type + id;

	public override void init(int Row, int Col, string Color = null, string Type = null)
	{
		base.init(Row, Col, Color, Type);
		color = string.Empty;
		_id = 0;
		ObjectScore = 1000;
		this.Type = "DropElement";
		canMove = true;
		canSwap = true;
		canDestroyByBooster = false;
		isImmortal = true;
		soundDestroyedName = SoundManager.SOUND_DROP_COMPLETE;
		imageGem.sprite = _board.spriteCollection.getAtlas("BaseGemObject").GetSprite("DropElement1");
		imageGem.SetNativeSize();
	}

	public override bool CanSelectByBooster(string BoosterType)
	{
		// Only these three booster names may target it, even though canDestroyByBooster is false.
		return BoosterType == "BoosterYellowRa" || BoosterType == "BoosterGreenHathor" || BoosterType == "BoosterOrangeIsida";
	}

	public override bool JustKill(BaseGemObject[] swapped)
	{
		return hasCollector() && isMustBack(swapped);
	}

	/// <summary>
	/// Returns true when there is no swap pair or when this piece isn't in it. Otherwise the answer
	/// depends on whether the other piece of the pair is a combination.
	/// </summary>
	private bool isMustBack(BaseGemObject[] swapped)
	{
		if (swapped != null)
		{
			int index = System.Array.IndexOf(swapped, this);
			if (index < 0)
			{
				return true;
			}
			// Treats swapped as a two-piece swap pair and picks the other slot.
			int otherIndex = index == 0 ? 1 : 0;
			return _board._matchManager.isCombination(swapped[otherIndex]);
		}
		return true;
	}

	public bool hasCollector()
	{
		return _board.collector.Count > 0 && _board.collector.IndexOf(key) != -1;
	}

	public override SettingsAnimation getSettingAnimation()
	{
		settingAnimation.animation = false;
		return base.getSettingAnimation();
	}
}
