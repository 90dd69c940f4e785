/*
 * An invisible, fixed, unmatchable placeholder on a cell. Its empty Destructor means destroy
 * requests never remove it.
 */
using UnityEngine;
using UnityEngine.UI;

public class InvisibleHat : BaseGemObject
{
	public override void init(int Row, int Col, string Color = null, string Type = null)
	{
		base.init(Row, Col, Color, Type);
		color = string.Empty;
		canMove = false;
		canSwap = false;
		canMatch = false;
		this.Type = "InvisibleHat";
		row = Row;
		col = Col;
		_invisible = true;
	}

	public override void Destructor(float delay = 0f)
	{
	}
}
