/// <summary>
/// Plain data record of episode, id, reward amount and type.
/// </summary>
public class LevelReward
{
	public int episode { get; set; }

	public int id { get; set; }

	public int reward { get; set; }

	public string type { get; set; }
}
