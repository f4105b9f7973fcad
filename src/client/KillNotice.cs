/*
 * Records a kill: killer and dead ids, kill type and weapon id.
 */
namespace client
{
	public struct KillNotice
	{
		public KillNotice(int killer, int dead, int type, int weapon)
		{
			this.killerid = killer;
			this.deadid = dead;
			this.killtype = type;
			this.weaponid = weapon;
		}

		public int killerid;

		public int deadid;

		public int killtype;

		public int weaponid;
	}
}
