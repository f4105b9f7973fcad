namespace com.syvanex.gclient
{
	public class ScMonsterAppear : gnet.Protocol
	{
		public int monsterid;
		public int targetid;
		public float hp;
		public int ac;
		public float fullhp;
		public int fullac;

		public override void Process()
		{
			ClientManager.Response(this);
		}
	}
}
