/// <summary>
/// Pairs a level number with a name, both set by the constructor.
/// </summary>
public class BoosterUnlockedData {
    public int level;
    public string name;  
    public BoosterUnlockedData(int Level, string Name) {
        level = Level;
        name = Name;
    }
}
