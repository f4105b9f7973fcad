/*
 * Holds one leaderboard row; sorting orders rows by ascending rank.
 */
using System;

public class Ranking : IComparable<Ranking>
{
	public int roleid;
	public string score;
	public string name;
	public int rank;
	public bool isMe;

	public int CompareTo (Ranking other)
	{
		return rank - other.rank;
	}
}
