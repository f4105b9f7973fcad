using com.syvanex.user;

/// <summary>
/// The daily honour limits the server keeps: the honour cap (and whether it was reached), the
/// rewarded wins today and the daily reward count with each week card.
/// </summary>
public static class LimitData
{
	public static int HonorUpper;
	public static bool honorPrompted;
	public static int numOneDay;
	public static int NumInWeekCardA;
	public static int NumInWeekCardB;

	public static void Initialize()
	{
		HonorUpper = 0;
		honorPrompted = false;
		numOneDay = 0;
		NumInWeekCardA = 0;
		NumInWeekCardB = 0;
	}

	public static void Response(ScHonorLimit limit)
	{
		HonorUpper = limit.honorupper;
		honorPrompted = limit.prompted != 0;
		numOneDay = limit.numoneday;
		NumInWeekCardA = limit.numweekcarda;
		NumInWeekCardB = limit.numweekcardb;
	}
}
