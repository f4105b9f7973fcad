/*
 * Plain record of a society id, name, count, owner name, icon and flag.
 */
namespace com.syvanex.society
{
	public class SocietyBriefInfo
	{
		public int id;
		public string name;
		public int count;
		public string ownername;
		public int icon;
		public int flag;
	}
}
