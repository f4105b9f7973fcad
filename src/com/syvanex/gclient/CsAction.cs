/*
 * A gnet.Protocol message carrying roleid and action integers, set by its constructor.
 */
namespace com.syvanex.gclient
{
	public class CsAction : gnet.Protocol
	{
		public int roleid;
		public int action;

		public CsAction(int roleid, int action)
		{
			this.roleid = roleid;
			this.action = action;
		}
	}
}
