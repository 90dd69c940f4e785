/*
 * Invisible, fixed portal markers. Each one adds itself to the board's _portals list at init, with
 * Type "PortalIn" or "PortalOut" as passed in and an ID from setData. The static helpers scan that
 * list in order to pair an entrance at a cell with the exit that shares its ID.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Portal : BaseGemObject
{
	private int _portalID;

	public int PortalID => _portalID;

	public override string TextureName => Type;

	public override void init(int Row, int Col, string Color = null, string Type = null)
	{
		base.init(Row, Col, Color, Type);
		color = string.Empty;
		canMove = false;
		canSwap = false;
		canMatch = false;
		this.Type = Type;
		row = Row;
		col = Col;
		_invisible = true;
		_board._portals.Add(this);
		SetImage();
	}

	public override void setData(object data)
	{
		if (data != null)
		{
			// The ID is parsed from the data's text form; null data leaves it at 0.
			_portalID = int.Parse(data.ToString());
		}
	}

	public static int isPortalIn(int row, int col, Board board)
	{
		List<Portal> portals = board._portals;
		foreach (Portal portal in portals)
		{
			if (portal.row == row && portal.col == col && portal.Type == "PortalIn")
			{
				return portal._portalID;
			}
		}
		// 0 means there is no entrance here, so an entrance whose ID is 0 reads the same as none.
		return 0;
	}

	public static Vector2 getPortalOutFromIn(int portalId, Board _board)
	{
		List<Portal> portals = _board._portals;
		foreach (Portal portal in portals)
		{
			if (portal.PortalID == portalId && portal.Type == "PortalOut")
			{
				// Row goes in x and column in y.
				return new Vector2(portal.row, portal.col);
			}
		}
		// Returned when no exit has this ID.
		return Vector2.one;
	}

	public static bool IsPortalOut(int row, int col, Board _board)
	{
		List<Portal> portals = _board._portals;
		foreach (Portal portal in portals)
		{
			if (portal.row == row && portal.col == col && portal.Type == "PortalOut")
			{
				return true;
			}
		}
		return false;
	}

	public static bool hasPortals(Board _board)
	{
		return _board._portals.Count > 0;
	}
}
