/*
 * Outgoing request carrying one chart type for a chart reward.
 */
namespace com.syvanex.chart
{
	public class CsChartReward : gnet.Protocol
	{
		public int type;

		public CsChartReward(int type)
		{
			this.type = type;
		}
	}
}
