/*
 * Plain record of one icon int and four strings, starting with name.
 */
namespace com.syvanex.society
{
	public class LeagueTeamDetail
	{
		public string name;
		public int icon;
		public string qq;
		public string phone;
		public string wechat;
	}
}
