/// <summary>
/// What an offline server keeps of one fighter: side, health, kills, deaths, score and when it
/// is reborn.
/// </summary>
public class PlayerRecord
{
	public int roleid;
	public string name;
	public int side;
	public RobotData robot;

	public float hp;
	public int killnum;
	public int deathtimes;
	public int score;
	public int combokill;
	public bool joined;
	/// <summary>Time.time at which a dead fighter is reborn; MaxValue while none is due.</summary>
	public float reliveTime = float.MaxValue;

	public bool alive { get { return joined && hp > 0f; } }
	public bool isRobot { get { return robot != null; } }
}
