/*
 * Constructor-built message carrying a single result integer.
 */
namespace com.syvanex.login
{
	public class CsFreshmanResult : gnet.Protocol
	{
		public int result;

		public CsFreshmanResult(int result)
		{
			this.result = result;
		}
	}
}
