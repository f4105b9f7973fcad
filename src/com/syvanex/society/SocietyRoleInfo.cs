/*
 * Plain member record in which lastonlinetime is a long and the rest are ints or strings.
 */
namespace com.syvanex.society
{
	public class SocietyRoleInfo
	{
		public int roleid;
		public string name;
		public int viplevel;
		public int cachelevel;
		public int iconid;
		public int monthcard;
		public long lastonlinetime;
	}
}
