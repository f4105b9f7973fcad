using client.data;

/// <summary>
/// A spawn waiting in the level's queue: which role, first or third person, its data and
/// whether it is an online battle.
/// </summary>
public class BornInfo
{
	public bool fps;
	public int roleid;
	public PlayerData data;
	public bool online;
}
