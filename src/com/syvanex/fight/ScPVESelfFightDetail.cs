namespace com.syvanex.fight
{
	public class ScPVESelfFightDetail : gnet.Protocol
	{
		public int sumscore;
		public int exp;
		public int vipexp;
		public int bloodgem;
		public int firstwinbloodgem;
		public int money;
		public int vipmoney;
		public int researchpoint;
		public int researchpointmonth;

		public override void Process()
		{
			FightManager.Response(this);
		}
	}
}
