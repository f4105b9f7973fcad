using System;
using System.Collections.Generic;
using System.Linq;

namespace com.syvanex.gclient
{
	/// <summary>
	/// The table of message classes: a message's type id on the wire is its index here (all
	/// non-abstract gnet.Protocol classes of this assembly, ordered by full name). Both ends call Init.
	/// </summary>
	public static class CodecManager
	{
		public static List<Type> codecs;

		public static void Init()
		{
			codecs = typeof(gnet.Protocol).Assembly.GetTypes()
				.Where(t => !t.IsAbstract && typeof(gnet.Protocol).IsAssignableFrom(t)).OrderBy(t => t.FullName).ToList();
		}
	}
}
