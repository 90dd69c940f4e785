/// <summary>
/// Plain record of an experience reward tied to an episode, a level id and a level type.
/// </summary>
public class Experience
{
    public int episode;
    public int id;
    public string type;
    public int reward;
}
