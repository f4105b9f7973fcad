/*
 * Reads the map, mode, rule, special-rule, member-limit and mode-family tables from Config once,
 * when instance is first read, into dictionaries keyed by id or name, and answers lookups from
 * them. Config must hold all six tables before that first read, or the constructor fails. Maps
 * keep the Map table's row order in a linked list, so pickers can step forward or back with
 * wrap-around and skip maps that no rule pairs with the chosen mode. Single lookups by id or name
 * return null for unknown keys.
 */
using System.Collections.Generic;
using com.syvanex.data;

/// <summary>
/// Maps, game modes and the rules that pair them, the mode families of the mode picker, and the
/// room member limits.
/// </summary>
public class CsGameRuleMgr
{
	private static CsGameRuleMgr _instance;

	public static CsGameRuleMgr instance
	{
		get {
			if (_instance == null) {
				_instance = new CsGameRuleMgr();
			}
			return _instance;
		}
	}

	private Dictionary<int, Map> maps = new Dictionary<int, Map>();
	private LinkedList<int> mapOrder = new LinkedList<int>();
	private Dictionary<int, GameMode> modes = new Dictionary<int, GameMode>();
	private Dictionary<string, GameMode> modesByName = new Dictionary<string, GameMode>();
	private Dictionary<int, GameRule> rules = new Dictionary<int, GameRule>();
	private Dictionary<int, SpecialRule> specialRules = new Dictionary<int, SpecialRule>();
	private Dictionary<string, MemberLimit> limitsByName = new Dictionary<string, MemberLimit>();
	private List<MemberLimit> limits;
	public Dictionary<int, GameModeFamily> Families = new Dictionary<int, GameModeFamily>();
	public List<GameModeFamily> OfflineFamilies = new List<GameModeFamily>();
	private System.Random random = new System.Random();

	private CsGameRuleMgr()
	{
		foreach (Map map in Config.getCfgData<MapMgr>().Map) {
			// A repeated id keeps the later row in maps, but mapOrder gets one node per row.
			maps[map.id] = map;
			mapOrder.AddLast(map.id);
		}
		foreach (GameMode mode in Config.getCfgData<GameModeMgr>().GameMode) {
			modes[mode.id] = mode;
			// Mode names are keys too; of two modes with the same name, the later one is kept.
			modesByName[mode.name] = mode;
		}
		foreach (GameRule rule in Config.getCfgData<GameRuleMgr>().GameRule) {
			rules[rule.id] = rule;
		}
		foreach (SpecialRule rule in Config.getCfgData<SpecialRuleMgr>().SpecialRule) {
			specialRules[rule.id] = rule;
		}
		limits = Config.getCfgData<MemberLimitMgr>().MemberLimit;
		foreach (MemberLimit limit in limits) {
			limitsByName[limit.name] = limit;
		}
		foreach (GameModeFamily family in Config.getCfgData<GameModeFamilyMgr>().GameModeFamily) {
			Families[family.id] = family;
			// A family counts as offline when it lists at least one offline mode or offline
			// special rule.
			if (family.mode_offline.Count > 0 || family.special_offline.Count > 0) {
				OfflineFamilies.Add(family);
			}
		}
	}

	public Map getMap(int id)
	{
		Map map;
		return maps.TryGetValue(id, out map) ? map : null;
	}

	public GameMode getMode(int id)
	{
		GameMode mode;
		return modes.TryGetValue(id, out mode) ? mode : null;
	}

	public GameMode getMode(string name)
	{
		GameMode mode;
		return modesByName.TryGetValue(name, out mode) ? mode : null;
	}

	public GameRule getRule(int id)
	{
		GameRule rule;
		return rules.TryGetValue(id, out rule) ? rule : null;
	}

	/// <summary>
	/// The rule that plays the mode on the map.
	/// </summary>
	public GameRule FindRule(int mapid, int mode)
	{
		// Linear scan that returns the first rule matching both map and mode, or null when none
		// does.
		foreach (GameRule rule in rules.Values) {
			if (rule.mapId == mapid && rule.gameMode == mode) {
				return rule;
			}
		}
		return null;
	}

	public SpecialRule GetSpecialRule(int id)
	{
		SpecialRule rule;
		return specialRules.TryGetValue(id, out rule) ? rule : null;
	}

	public Dictionary<string, GameMode> GetGameModesByNameMap()
	{
		return modesByName;
	}

	public Dictionary<string, MemberLimit> GetLimitByNameMap()
	{
		return limitsByName;
	}

	public MemberLimit getLimit(string name)
	{
		MemberLimit limit;
		return limitsByName.TryGetValue(name, out limit) ? limit : null;
	}

	public MemberLimit GetMemberLimit(int count)
	{
		foreach (MemberLimit limit in limits) {
			// Matches the exact member count, not the nearest limit above it.
			if (limit.limit == count) {
				return limit;
			}
		}
		return null;
	}

	public string GetIconPath(int mapid)
	{
		// mapid must be a known map; getMap returns null otherwise.
		return "UI/Images/Map/" + getMap(mapid).icon;
	}

	/// <summary>
	/// Whether a rule plays the mode on the map.
	/// </summary>
	public bool isGameRuleSurpported(int mapid, int mode)
	{
		return FindRule(mapid, mode) != null;
	}

	/// <summary>
	/// The family that offers the mode (or, for mode 1 with a special id, the special rule).
	/// </summary>
	public GameModeFamily Find(int mode, int special, bool online)
	{
		foreach (GameModeFamily family in Families.Values) {
			// Mode 1 with a special id searches the special lists for the special id; any other
			// call searches the mode lists for the mode. Find(1, 7, true) looks for 7 in
			// family.special, while Find(3, 7, true) looks for 3 in family.mode.
			List<int> list = special > 0 && mode == 1
				? (online ? family.special : family.special_offline)
				: (online ? family.mode : family.mode_offline);
			if (list.Contains(special > 0 && mode == 1 ? special : mode)) {
				return family;
			}
		}
		return null;
	}

	public LinkedListNode<int> GetNodeMap(int mapid)
	{
		return mapOrder.Find(mapid);
	}

	public LinkedListNode<int> GetNextMap(LinkedListNode<int> node)
	{
		return node.Next ?? mapOrder.First;
	}

	public LinkedListNode<int> GetPrevMap(LinkedListNode<int> node)
	{
		return node.Previous ?? mapOrder.Last;
	}

	/// <summary>
	/// The map after mapid in the table's order, wrapping; -1 (or an unknown map) gives the first.
	/// </summary>
	public int GetNextMapid(int mapid)
	{
		LinkedListNode<int> node = mapOrder.Find(mapid);
		// Needs at least one map, since First is read when mapid is unknown.
		return node == null ? mapOrder.First.Value : GetNextMap(node).Value;
	}

	/// <summary>
	/// The next map, wrapping, that plays the mode; -1 when none does.
	/// </summary>
	public int GetNextMapId(int mapid, int mode)
	{
		return Step(mapid, mode, true);
	}

	public int GetPrevMapId(int mapid, int mode)
	{
		return Step(mapid, mode, false);
	}

	private int Step(int mapid, int mode, bool forward)
	{
		LinkedListNode<int> node = mapOrder.Find(mapid);
		// Tries Count maps and starts past mapid, so mapid itself comes last and is returned when
		// it is the only match. With order 10, 20, 30, starting at 30 going forward with mode only
		// on 20: 10 fails, then 20 is returned. An unknown mapid starts the walk at First going
		// forward or Last going back.
		for (int i = 0; i < mapOrder.Count; i++) {
			node = node == null
				? (forward ? mapOrder.First : mapOrder.Last)
				: (forward ? GetNextMap(node) : GetPrevMap(node));
			if (isGameRuleSurpported(node.Value, mode)) {
				return node.Value;
			}
		}
		return -1;
	}

	/// <summary>
	/// A random map of the shooting range.
	/// </summary>
	public int RandomRangeMap()
	{
		var ranges = new List<int>();
		foreach (Map map in maps.Values) {
			if (map.range > 0) {
				ranges.Add(map.id);
			}
		}
		// Needs at least one map with range above zero; with none, ranges[0] throws.
		return ranges[random.Next(ranges.Count)];
	}
}
