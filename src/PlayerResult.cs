/// <summary>
/// One player's line in a robot battle's result: kills, deaths, score and stars.
/// </summary>
public class PlayerResult
{
	public int roleid;
	public string name;
	public int head;
	public int rank;
	public int side;
	public int kills;
	public int deads;
	public int score;
	public int stars;
}
