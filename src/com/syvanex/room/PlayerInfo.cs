/*
 * Plain data record that joins a user Property with side and flags ints, and has no behaviour.
 */
using com.syvanex.user;

namespace com.syvanex.room
{
	public class PlayerInfo
	{
		public Property prop;
		public int side;
		public int flags;
	}
}
