/*
 * Stands for a board cell with no object. It is invisible, typed "rbNull", and can't move, match
 * or swap, and its empty Destructor means it is never destroyed.
 */
using UnityEngine;

public class Empty : BaseGemObject
{
	/// <summary>
	/// Sets the fields without calling base.init, so no board or image setup happens on this path.
	/// </summary>
	public Empty(int Row, int Col)
	{
		Type = "rbNull";
		col = Col;
		row = Row;
		_invisible = true;
		canMove = false;
		canMatch = false;
		canSwap = false;
		isImmortal = true;
	}

	public override void Destructor(float delay = 0f)
	{
	}

	public override void init(int Row, int Col, string Color = null, string _Type = null)
	{
		base.init(Row, Col, Color, _Type);
		Type = "rbNull";
		col = Col;
		color = string.Empty;
		row = Row;
		_invisible = true;
		canMove = false;
		canMatch = false;
		canSwap = false;
	}
}
