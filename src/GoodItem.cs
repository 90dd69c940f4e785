/// <summary>
/// A purchasable item. The constants give its type values.
/// </summary>
public class GoodItem
{
    public const string PANTS = "pants";

    public const string SHIRT = "shirt";

    public const string CAP = "cap";

    public int id;

    public string name;

    public int level;

    public float price;

    public string type;

    // In case on purchase gives additional amount on exp
    public int exp;
}
