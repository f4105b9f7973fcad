/*
 * Plain member record with two constructors: an empty one that leaves every field at its default,
 * and one that sets all seven fields.
 */
namespace com.syvanex.society
{
	public class LeagueMemberInfo
	{
		public int id;
		public string name;
		public int viplevel;
		public int monthcard;
		public int rank;
		public int icon;
		public int isonline;

		/// <summary>
		/// Declaring the seven-argument constructor removes the implicit parameterless one that C#
		/// would otherwise provide, so this line keeps parameterless creation possible.
		/// </summary>
		public LeagueMemberInfo() { }

		public LeagueMemberInfo(int id, string name, int viplevel, int monthcard, int rank, int icon, int isonline)
		{
			this.id = id;
			this.name = name;
			this.viplevel = viplevel;
			this.monthcard = monthcard;
			this.rank = rank;
			this.icon = icon;
			this.isonline = isonline;
		}
	}
}
