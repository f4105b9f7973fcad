using System.Collections.Generic;

/// <summary>
/// What the death panel shows of the fighter being watched.
/// </summary>
public class TeammateInfo
{
	public int roleid;
	public int propid;
	public string name;
	public int head;
	public int rank;
	public int weaponid;
	public MetalCount medalCount;
	public Dictionary<int, int> medalsshow;
}
