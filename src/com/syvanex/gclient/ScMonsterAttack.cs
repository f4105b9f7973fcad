namespace com.syvanex.gclient
{
	public class ScMonsterAttack : gnet.Protocol
	{
		public int monsterid;
		public int targetid;
		public float hpdamage;
		public int acdamage;
		public int attackindex;
		public Vec3 pos;

		public override void Process()
		{
			ClientManager.Response(this);
		}
	}
}
