
/// <summary>
/// Holds position, distance and portal fields, with no behaviour.
/// </summary>
public class FallObject
{
	public float x;

	public float y;

	public float distance;

    public bool PortalOut;

	public float PortalIn;
}
