namespace com.syvanex.society
{
	public class ScThirdpartySocietyInfo : gnet.Protocol
	{
		public int icon;
		public int flag;

		public override void Process()
		{
			ViewManager.Response(this);
		}
	}
}
