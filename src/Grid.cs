/// <summary>
/// Serializable board cell holding its row i, its column j, the element it contains, a Liana flag
/// and a marker string.
/// </summary>
[System.Serializable]
public class Grid
{
    public int i;
    public int j;
    public Elem obj;
    public bool Liana;
    public string Marker;

    public Grid()
    {
    }

    public Grid(int _i = 0, int _j = 0, Elem _elem = null, int _type = 0, bool _Liana = false, string _Marker = "")
    {
        this.i = _i;
        this.j = _j;
        this.obj = _elem;
        this.Liana = _Liana;
        this.Marker = _Marker;
    }
}
