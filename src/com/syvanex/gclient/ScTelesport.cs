namespace com.syvanex.gclient
{
	/// <summary>
	/// The room server's answer to a teleport skill (CsTelesport): the player moves to the place.
	/// </summary>
	public class ScTelesport : gnet.Protocol
	{
		public int roleid;
		public Vec3 pos;
		public long servertime;

		public override void Process()
		{
			ItemModeLogic.DoTelesport(roleid, pos.toVector3(), servertime);
		}
	}
}
