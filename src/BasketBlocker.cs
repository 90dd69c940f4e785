/*
 * A fixed, unswappable board object that survives hits while its level stays between 1 and 3,
 * showing the sprite "BasketLevel" plus that level. It subscribes to the board's
 * VALID_MOVE_COMPLETE event in init and unsubscribes in dispose. After each valid move it may step
 * one level down, but only once more than Interval steps have passed since its level last changed.
 */
using UnityEngine;
using UnityEngine.UI;

public class BasketBlocker : BaseGemObject
{
	/// <summary>
	/// Step of the last level change. Starting at -1 means the first downgrade can happen at step
	/// 3, because 3 - (-1) = 4 &gt; 3.
	/// </summary>
	private int destroyStep = -1;

	private int Interval = 3;

	public override void init(int Row, int Col, string Color = null, string Type = null)
	{
		base.init(Row, Col, Color, Type);
		color = string.Empty;
		countMatch = 1;
		MatchToDestroy = 4;
		ObjectScore = 300;
		canMove = false;
		canSwap = false;
		canDestroyByBooster = true;
		destroyedInNeighboring = true;
		this.Type = "BasketLevel1";
		soundDestroyedName = SoundManager.SOUND_DROP_COMPLETE;
		imageGem.sprite = _board.spriteCollection.getAtlas("BaseGemObject").GetSprite("BasketLevel1");
		_board.eventDispatcher.addEventListener(BoardEvent.VALID_MOVE_COMPLETE, onValidMoveComplete);
	}

	private void onValidMoveComplete(GameEvent Event)
	{
		if (!_destroyed)
		{
			DowngradeBasket();
		}
	}

	public void DowngradeBasket()
	{
		// Both conditions are needed. A hit at step 10 sets destroyStep to 10, so the level first
		// drops at step 14 (14 - 10 = 4 > Interval 3), and it never goes below level 1.
		if (_board._limitManager.Step - destroyStep > Interval && countMatch > 1)
		{
			countMatch--;
			Type = "BasketLevel" + countMatch;
			imageGem.sprite = _board.spriteCollection.getAtlas("BaseGemObject").GetSprite(Type);
			destroyStep = _board._limitManager.Step;
		}
	}

	public override void Destroyed()
	{
		Singleton<GameManager>.Instance._soundManager.playSound(SoundManager.SOUND_BASKET);
		base.Destroyed();
		// When base.Destroyed leaves countMatch in 1..3, the basket redraws at that level and
		// restarts the downgrade timer. It also clears _destroyed so that it stays on the board.
		if (countMatch >= 1 && countMatch <= 3)
		{
			if (imageGem != null)
			{
				Type = "BasketLevel" + countMatch;
				imageGem.sprite = _board.spriteCollection.getAtlas("BaseGemObject").GetSprite(Type);
				destroyStep = _board._limitManager.Step;
			}
			_destroyed = false;
		}
	}

	public override void dispose()
	{
		// Mirrors the subscription made in init; without it the board would keep calling
		// onValidMoveComplete on a disposed object.
		_board.eventDispatcher.removeEventListener(BoardEvent.VALID_MOVE_COMPLETE, onValidMoveComplete);
		base.dispose();
	}
}
