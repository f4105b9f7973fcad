/*
 * A gnet.Protocol message carrying a propid and a Vec3 pos, set by its constructor.
 */
namespace com.syvanex.gclient
{
	public class CsFlashExplore : gnet.Protocol
	{
		public int propid;
		public Vec3 pos;

		public CsFlashExplore(int propid, Vec3 pos)
		{
			this.propid = propid;
			this.pos = pos;
		}
	}
}
