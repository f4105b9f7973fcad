/*
 * Serializable Researcher entry with id, cost and activeCost, declared without a list wrapper
 * type.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class Researcher
	{
		public int id;
		public int cost;
		public int activeCost;
	}
}
