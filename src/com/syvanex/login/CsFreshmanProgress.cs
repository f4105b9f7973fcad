/*
 * Constructor-built message carrying a single progress integer.
 */
namespace com.syvanex.login
{
	public class CsFreshmanProgress : gnet.Protocol
	{
		public int progress;

		public CsFreshmanProgress(int progress)
		{
			this.progress = progress;
		}
	}
}
