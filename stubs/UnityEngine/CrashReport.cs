// Stand-in for Unity's engine (UnityEngine): CrashReport, the reports of earlier crashes of the
// player. The stand-in's player records none, so the list is empty.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class CrashReport
	{
		static readonly List<CrashReport> s_Reports = new List<CrashReport>();
		public readonly DateTime time;
		public readonly string text;

		CrashReport(DateTime time, string text)
		{
			this.time = time;
			this.text = text;
		}

		public static CrashReport[] reports { get { return s_Reports.ToArray(); } }

		public void Remove() { s_Reports.Remove(this); }
	}
}
