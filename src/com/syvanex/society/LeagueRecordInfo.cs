/*
 * Plain record of an id int and a name string.
 */
namespace com.syvanex.society
{
	public class LeagueRecordInfo
	{
		public int id;
		public string name;
	}
}
