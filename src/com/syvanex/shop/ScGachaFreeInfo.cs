namespace com.syvanex.shop
{
	public class ScGachaFreeInfo : gnet.Protocol
	{
		public int commonfrees;
		public int commontotal;
		public int commonnext;
		public int supernext;
		/// <summary>The big draw's top prizes (gacha ids): the month's and the day's.</summary>
		public int topmonth;
		public int topdaily;

		public override void Process()
		{
			ActivityManager.Response(this);
		}
	}
}
