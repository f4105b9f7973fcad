/*
 * Checks that List.Sort, with the default comparer, orders Ranking values by ascending rank.
 */
using System.Collections.Generic;
using Xunit;

public class RankingTests
{
	[Fact]
	public void SortsByAscendingRank()
	{
		var list = new List<Ranking> { new Ranking { rank = 3 }, new Ranking { rank = 1 }, new Ranking { rank = 2 } };
		list.Sort();
		Assert.Equal(new[] { 1, 2, 3 }, list.ConvertAll(r => r.rank));
	}
}
