/// <summary>
/// The players' head pictures by head id.
/// </summary>
public class CsUserLogoMgr
{
	public static readonly CsUserLogoMgr instance = new CsUserLogoMgr();

	public string GetIconPath(int headid)
	{
		return "UI/Images/Head/" + headid;
	}
}
