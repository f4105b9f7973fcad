/*
 * Request holding a name string, set by its only constructor.
 */
namespace com.syvanex.user
{
	public class CsChangeName : gnet.Protocol
	{
		public string name;

		public CsChangeName(string name)
		{
			this.name = name;
		}
	}
}
