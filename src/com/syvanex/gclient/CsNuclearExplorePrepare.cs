/*
 * A gnet.Protocol message carrying a propid and a Vec3 pos, set by its constructor.
 */
namespace com.syvanex.gclient
{
	public class CsNuclearExplorePrepare : gnet.Protocol
	{
		public int propid;
		public Vec3 pos;

		public CsNuclearExplorePrepare(int propid, Vec3 pos)
		{
			this.propid = propid;
			this.pos = pos;
		}
	}
}
