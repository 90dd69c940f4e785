using System;

public static class DateTimeUtil
{
	/// <summary>
	/// Seconds since 1970-01-01 UTC.
	/// </summary>
	public static int GetNowSeconds()
	{
		return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	/// <summary>
	/// Whole seconds as mm:ss, e.g. 1200 gives "20:00"; no time left gives an empty string.
	/// </summary>
	public static string getTimerTime(float seconds)
	{
		if (seconds <= 0)
			return "";
		int total = (int)seconds;
		return ObjectUtil.formatLeadingZero(total / 60) + ":" + ObjectUtil.formatLeadingZero(total % 60);
	}
}
