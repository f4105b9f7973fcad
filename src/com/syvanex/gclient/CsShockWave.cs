/*
 * A gnet.Protocol message with no constructor; its roles dictionary starts empty and is filled in
 * place.
 */
using System.Collections.Generic;

namespace com.syvanex.gclient
{
	public class CsShockWave : gnet.Protocol
	{
		public int skillid;
		public Vec3 shockerpos;
		public Dictionary<int, Vec3> roles = new Dictionary<int, Vec3>();
	}
}
