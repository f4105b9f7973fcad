/*
 * Describes a monster; toBornData renames fields into a new BornData (monsterid to roleid,
 * monstertype to monsterid, fullhp to hpmax, fullac to acmax), while Process hands the message to
 * ClientManager.Response.
 */
namespace com.syvanex.gclient
{
	public class ScMonsterAppear : gnet.Protocol
	{
		public int monsterid;
		public int monstertype;
		public int side;
		public int targetid;
		public float hp;
		public int ac;
		public float fullhp;
		public int fullac;

		public BornData toBornData()
		{
			return new BornData { roleid = monsterid, monsterid = monstertype, side = side, targetid = targetid, hp = hp, hpmax = fullhp, ac = ac, acmax = fullac };
		}

		public override void Process()
		{
			ClientManager.Response(this);
		}
	}
}
