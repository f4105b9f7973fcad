namespace com.syvanex.gclient
{
	public class ScMonsterBorn : gnet.Protocol
	{
		public BornData born;

		public override void Process()
		{
			ClientManager.Response(this);
		}
	}
}
