/*
 * BasicInfo holds an iconid, a rank and a name, with no behaviour.
 */
namespace com.syvanex.friend
{
	public class BasicInfo
	{
		public int iconid;
		public int rank;
		public string name;
	}
}
