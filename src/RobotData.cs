using com.syvanex.data;

/// <summary>
/// A robot put into an offline battle: its role id, side and the prototype (RobotDesc) it is made
/// from; level is its AI level.
/// </summary>
public class RobotData
{
	public int roleid;
	public int side;
	public RobotDesc robotDesc;

	public RobotData(int roleid, int side, RobotDesc desc)
	{
		this.roleid = roleid;
		this.side = side;
		this.robotDesc = desc;
	}

	public string name { get { return robotDesc.name; } }
	public int level { get { return robotDesc.level; } }
}
