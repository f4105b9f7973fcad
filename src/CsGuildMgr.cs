/// <summary>
/// The clans' icon and flag pictures by id.
/// </summary>
public class CsGuildMgr
{
	public static readonly CsGuildMgr instance = new CsGuildMgr();

	public string GetIconPath(int icon)
	{
		return "UI/Images/Guild/Icon/" + icon;
	}

	public string GetFlagPath(int flag)
	{
		return "UI/Images/Guild/Flag/" + flag;
	}
}
