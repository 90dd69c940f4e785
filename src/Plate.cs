using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Rotating 2x2 plate; this cell is its top-left corner. Type picks the direction.
/// </summary>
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

	/// <summary>
	/// Rotates only when all four cells hold movable pieces. Otherwise nothing moves.
	/// </summary>
	private void rotateGameObjects()
	{
		BaseGemObject topLeft = findMoveObject(row, col);
		BaseGemObject topRight = findMoveObject(row, col + 1);
		BaseGemObject bottomRight = findMoveObject(row + 1, col + 1);
		BaseGemObject bottomLeft = findMoveObject(row + 1, col);
		if ((bool)topLeft && (bool)topRight && (bool)bottomRight && (bool)bottomLeft)
		{
			if (Type == "PlateClockWise")
			{
				// Clockwise: top-left goes right, top-right down, bottom-right left, bottom-left
				// up. Each piece lands in a cell the one before it just left.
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
			// Neighbour links are refreshed after the four pieces have new positions.
			_board.UpdateNeighbor();
		}
	}

	private void turnPlate()
	{
	}

	private void turn(BaseGemObject gameObject1, int _row, int _col)
	{
		if ((bool)gameObject1)
		{
			gameObject1.row += _row;
			gameObject1.col += _col;
			// Writes only the new cell; vacated cells are written over by the next turned piece.
			_board.gemArray[gameObject1.row, gameObject1.col].baseObject = gameObject1;
			gameObject1.Motion(gameObject1.gameObject.transform.localPosition.x, gameObject1.gameObject.transform.localPosition.y);
		}
	}

	private BaseGemObject findMoveObject(int row, int col)
	{
		BaseGemObject gemObject = _board.getObject(row, col);
		if ((bool)gemObject && gemObject.canMove)
		{
			return gemObject;
		}
		return null;
	}
}
