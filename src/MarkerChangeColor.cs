/*
 * Recolours whatever piece sits on its cell after every valid move, listening to
 * VALID_MOVE_COMPLETE_FIRST. Each of the six colours maps to its partner (Red↔Purple,
 * Orange↔Green, Yellow↔Blue), so two moves in a row restore the original colour. Any colour
 * outside these six keys is left alone.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MarkerChangeColor : BaseGemObject
{
	public override string TextureName => Type;

	public override void init(int Row, int Col, string Color = null, string Type = null)
	{
		base.init(Row, Col, Color, Type);
		canMove = false;
		canSwap = false;
		this.Type = "MarkerChangeColor";
		SetImage();
		_board.eventDispatcher.addEventListener(BoardEvent.VALID_MOVE_COMPLETE_FIRST, onValidMoveComplete);
	}

	private void onValidMoveComplete(GameEvent Event)
	{
		changeColor();
	}

	private void changeColor()
	{
		BaseGemObject gemObject = _board.getObject(row, col);
		// Unity's object truth test is also false for a destroyed piece.
		if (gemObject)
		{
			objectChangeColor(gemObject);
		}
	}

	private static void objectChangeColor(BaseGemObject gem)
	{
		// The dictionary is built anew on every call.
		Dictionary<string, string> oppositeColors = new Dictionary<string, string>
		{
			{ "Red", "Purple" },
			{ "Orange", "Green" },
			{ "Yellow", "Blue" },
			{ "Purple", "Red" },
			{ "Green", "Orange" },
			{ "Blue", "Yellow" }
		};
		string color = gem.color;
		if (oppositeColors.ContainsKey(color))
		{
			gem.color = oppositeColors[color];
		}
	}
}
