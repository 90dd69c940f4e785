using Random = System.Random;

/// <summary>
/// One weighted entry in the spawn roulette. Empty fields keep the factory defaults.
/// </summary>
public class ChanceDropObject
{
    public string type;

    //Prob
    public float weight;

    //data follow type.
    public string data;

    //color follow Type
    public string color;
}
