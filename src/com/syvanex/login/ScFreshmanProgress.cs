// The role's freshman progress (the guide's step and the tutorial's flags) as the server keeps it, sent at login.
namespace com.syvanex.login
{
	public class ScFreshmanProgress : gnet.Protocol
	{
		public int progress;

		public override void Process()
		{
			UserManager.OnSyncFreshStatus(progress);
		}
	}
}
