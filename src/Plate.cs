/*
 * A rotating plate whose own cell is the top-left of a 2×2 block. After each valid move
 * (VALID_MOVE_COMPLETE_FIRST), it turns the four pieces one place, then asks the board to update
 * neighbours. It turns clockwise when Type is "PlateClockWise" and counter-clockwise for any other
 * Type.
 */
using UnityEngine;
using UnityEngine.UI;

public class Plate : BaseGemObject
{
	public override string TextureName => Type;

	public override void init(int Row, int Col, string Color = null, string Type = null)
	{
		base.init(Row, Col, Color, Type);
		canMove = false;
		canSwap = false;
		SetImage();
		_board.eventDispatcher.addEventListener(BoardEvent.VALID_MOVE_COMPLETE_FIRST, onValidMoveComplete);
	}

	private void onValidMoveComplete(GameEvent Event)
	{
		rotateGameObjects();
	}

	private void rotateGameObjects()
	{
		BaseGemObject topLeft = findMoveObject(row, col);
		BaseGemObject topRight = findMoveObject(row, col + 1);
		BaseGemObject bottomRight = findMoveObject(row + 1, col + 1);
		BaseGemObject bottomLeft = findMoveObject(row + 1, col);
		// Rotation happens only when all four cells hold movable pieces, so a single fixed or
		// missing piece blocks the whole turn.
		if (topLeft && topRight && bottomRight && bottomLeft)
		{
			if (Type == "PlateClockWise")
			{
				// Clockwise, a plate at (2,3) sends (2,3) to (2,4), (2,4) to (3,4), (3,4) to
				// (3,3), and (3,3) back to (2,3).
				turn(topLeft, 0, 1);
				turn(topRight, 1, 0);
				turn(bottomRight, 0, -1);
				turn(bottomLeft, -1, 0);
			}
			else
			{
				turn(topLeft, 1, 0);
				turn(topRight, 0, -1);
				turn(bottomRight, -1, 0);
				turn(bottomLeft, 0, 1);
			}
			turnPlate();
			_board.UpdateNeighbor();
		}
	}

	private void turnPlate()
	{
	}

	private void turn(BaseGemObject gem, int _row, int _col)
	{
		if (gem)
		{
			gem.row += _row;
			gem.col += _col;
			// Each of the four cells is rewritten, so once all four turns finish every cell holds
			// its new occupant.
			_board.gemArray[gem.row, gem.col].baseObject = gem;
			// Motion starts from the piece's current local position, which the row and column
			// change has not moved.
			gem.Motion(gem.gameObject.transform.localPosition.x, gem.gameObject.transform.localPosition.y);
		}
	}

	private BaseGemObject findMoveObject(int row, int col)
	{
		BaseGemObject gemObject = _board.getObject(row, col);
		if (gemObject && gemObject.canMove)
		{
			return gemObject;
		}
		return null;
	}
}
