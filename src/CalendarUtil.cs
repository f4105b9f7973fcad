using System;

/// <summary>
/// Server times are seconds since 1970 (UTC); shown in the device's local time.
/// </summary>
public static class CalendarUtil
{
	static readonly DateTime Epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	public static DateTime timeToServer(long seconds)
	{
		return Epoch.AddSeconds(seconds).ToLocalTime();
	}

	/// <summary>
	/// Seconds as "mm:ss", or "h:mm:ss" from an hour up.
	/// </summary>
	public static string timeToString(long seconds)
	{
		if (seconds < 0) seconds = 0;
		long h = seconds / 3600, m = seconds / 60 % 60, s = seconds % 60;
		return h > 0 ? string.Format("{0}:{1:00}:{2:00}", h, m, s) : string.Format("{0:00}:{1:00}", m, s);
	}
}
