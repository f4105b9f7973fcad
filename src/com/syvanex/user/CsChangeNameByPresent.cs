/*
 * Like CsChangeName but adds a present id; the constructor sets both.
 */
namespace com.syvanex.user
{
	public class CsChangeNameByPresent : gnet.Protocol
	{
		public string name;
		public int presentid;

		public CsChangeNameByPresent(string name, int presentid)
		{
			this.name = name;
			this.presentid = presentid;
		}
	}
}
