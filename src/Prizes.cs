/// <summary>
/// The value is the wheel sector less one, counted from the first 45-degree sector.
/// </summary>
public enum Prizes
{
	destroy5inRow,
	destroyBomb,
	destroyHorLine,
	destroyOneElement,
	destroyVerLine,
	coin20,
	coin30,
	SuperPrize
}
