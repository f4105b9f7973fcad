/*
 * Single count int; Process forwards to SocietyManager.Response.
 */
namespace com.syvanex.society
{
	public class ScSocietyRequestSync : gnet.Protocol
	{
		public int count;

		public override void Process()
		{
			SocietyManager.Response(this);
		}
	}
}
