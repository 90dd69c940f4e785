/*
 * One turning point of a fall route: x is the row, y the column, plus portal-exit data.
 */
using UnityEngine;

public class PathFallPoint
{
	public int x;

	public int y;

    public bool PortalOut;

	public float PortalIn;

	public float distance;

    public PathFallPoint(int Row, int Col, float portalIn, bool portalOut)
	{
		x = Row;
		y = Col;
        PortalOut = portalOut;
		PortalIn = portalIn;
	}
}
