/*
 * Outgoing request for one page of a chart; type takes a value from the nested Type constants.
 */
namespace com.syvanex.chart
{
	public class CsGetChart : gnet.Protocol
	{
		public static class Type
		{
			public const int Rank = 1;
			public const int MEDALS = 3;
			public const int POINTS = 5;
			public const int RACE = 6;
		}

		public int type;
		public int page;

		public CsGetChart(int type, int page)
		{
			this.type = type;
			this.page = page;
		}
	}
}
