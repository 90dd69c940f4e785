/// <summary>
/// Serializable data for one layer element, holding its color, type, free-form data and name as
/// strings.
/// </summary>
[System.Serializable]
public class Elem
{
    public string color;
    public string type;
    public string data;
    public string name;
}
