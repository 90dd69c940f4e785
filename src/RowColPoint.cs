
/// <summary>
/// Grid row and column pair set by the constructor.
/// </summary>
public class RowColPoint{

	public int row;

	public int col;

	public RowColPoint (int Row, int Col)
	{
		row = Row;
		col = Col;
	}
	
}
