/// <summary>
/// Map position X, Y of the level with this id.
/// </summary>
public class MapLevel
{
    public int id;
    public int X;
    public int Y;
}
