namespace com.syvanex.shop
{
	public class ScGachaFreeInfo : gnet.Protocol
	{
		public int commonfrees;
		public int commontotal;
		public int commonnext;
		public int supernext;

		public override void Process()
		{
			ActivityManager.Response(this);
		}
	}
}
