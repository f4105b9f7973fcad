/*
 * Five honor limit ints; Process goes to LimitData.Response, the only use of LimitData among these
 * classes.
 */
namespace com.syvanex.user
{
	public class ScHonorLimit : gnet.Protocol
	{
		public int honorupper;
		public int prompted;
		public int numoneday;
		public int numweekcarda;
		public int numweekcardb;

		public override void Process()
		{
			LimitData.Response(this);
		}
	}
}
