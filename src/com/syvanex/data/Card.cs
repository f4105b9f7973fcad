/*
 * Serializable card row with gold and gem prices, honor value and an int item list; CardMgr lists
 * rows.
 */
using System;
using System.Collections.Generic;

namespace com.syvanex.data
{
	[Serializable]
	public class Card
	{
		public int id;
		public int price;
		public int priceGem;
		public int renewGem;
		public int winAddHonor;
		public IList<int> item;
	}

	[Serializable]
	public class CardMgr
	{
		public List<Card> Card;
	}
}
