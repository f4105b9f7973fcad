/*
 * Carries weapon id, tex and a resource string; Process hands the message to
 * ClientManager.Response.
 */
namespace com.syvanex.gclient
{
	public class ScGunChecksum : gnet.Protocol
	{
		public int weaponid;
		public int tex;
		public string resource;

		public override void Process()
		{
			ClientManager.Response(this);
		}
	}
}
