/*
 * Builds id lookups over the rank and medal config tables when instance is first read and answers
 * queries from them; unknown ids give null.
 */
using System.Collections.Generic;
using com.syvanex.data;

/// <summary>
/// The player ranks (levels) and the medals.
/// </summary>
public class CsRankMgr
{
	private static CsRankMgr _instance;

	public static CsRankMgr instance
	{
		get {
			if (_instance == null) {
				_instance = new CsRankMgr();
			}
			return _instance;
		}
	}

	private Dictionary<int, Rank> ranks = new Dictionary<int, Rank>();
	private Dictionary<int, Medal> medals = new Dictionary<int, Medal>();

	private CsRankMgr()
	{
		foreach (Rank rank in Config.getCfgData<RankMgr>().Rank) {
			ranks[rank.id] = rank;
		}
		foreach (Medal medal in Config.getCfgData<MedalMgr>().Medal) {
			medals[medal.id] = medal;
		}
	}

	public Rank getRank(int id)
	{
		Rank rank;
		return ranks.TryGetValue(id, out rank) ? rank : null;
	}

	public Medal getMedal(int id)
	{
		Medal medal;
		return medals.TryGetValue(id, out medal) ? medal : null;
	}

	public string getRankIconPath(int id)
	{
		Rank rank = getRank(id);
		// An unknown id falls back to the id itself as the icon name, so id 7 gives
		// UI/Images/Rank/7.
		return "UI/Images/Rank/" + (rank == null ? id.ToString() : rank.icon);
	}
}
