using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	/// <summary>
	/// The Text asset: the screens' texts and the concept words, by id.
	/// </summary>
	[Serializable]
	public class TextMgr
	{
		public Dictionary<int, string> texts;
		public Dictionary<int, string> concepts;
	}
}
