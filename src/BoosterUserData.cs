/// <summary>
/// Plain name and level pair for a booster; the level defaults to 0 when omitted.
/// </summary>
public class BoosterUserData
{
    public string name;
    public int level;
    public BoosterUserData()
    {

    }

    public BoosterUserData(string Name, int Level = 0)
    {
        name = Name;
        level = Level;
    }
}
