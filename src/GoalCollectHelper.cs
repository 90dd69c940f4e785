/// <summary>
/// Holds a float behind a plain property and a public float r.
/// </summary>
public class GoalCollectHelper
{
	private float _val;

	public float val
	{
		get => _val;
		set => _val = value;
	}

	public float r;
}
