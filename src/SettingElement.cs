
/// <summary>
/// Three integer settings: initial count, interval and maximum count.
/// </summary>
public class SettingElement
{
	public int initCount;

	public int interval;

	public int maxCount;
}
