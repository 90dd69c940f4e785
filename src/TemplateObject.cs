/*
 * A movable, swappable, matchable coloured piece that listens for VALID_MOVE_COMPLETE from init
 * until dispose. After each valid move, it compares its colour with the piece directly above it
 * (row - 1).
 */
using UnityEngine;
using UnityEngine.UI;

public class TemplateObject : BaseGemObject
{
	public override string TextureName => Type + color;

	public override void init(int Row, int Col, string Color = null, string Type = null)
	{
		base.init(Row, Col, Color, Type);
		ObjectScore = 150;
		this.Type = "TemplateObject";
		canMove = true;
		canSwap = true;
		canMatch = true;
		SetImage();
		_board.eventDispatcher.addEventListener(BoardEvent.VALID_MOVE_COMPLETE, onValidMoveComplete);
	}

	private void onValidMoveComplete(GameEvent Event)
	{
		BaseGemObject gemObject = _board.getObject(row - 1, col);
		if (gemObject && gemObject.color == color)
		{
		}
	}

	public override void dispose()
	{
		// Removes the listener that init added, so no event reaches a disposed object.
		_board.eventDispatcher.removeEventListener(BoardEvent.VALID_MOVE_COMPLETE, onValidMoveComplete);
		base.dispose();
	}
}
