/*
 * Pairs a RoleSyncStatus with a timestamp; ScRoleStatusSync maps ints to these.
 */
using com.syvanex.protocol;

namespace com.syvanex.gclient
{
	public class SRoleSync
	{
		public RoleSyncStatus state;
		public long timestamp;
	}
}
