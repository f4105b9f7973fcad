/// <summary>
/// The modal ("SearchClanModal") that takes a name to search for; for a match it looks the team
/// of that name up in the league chart.
/// </summary>
public class SearchClanModal : BaseModal
{
	public enum Type
	{
		Match,
	}

	public UIInput input;

	static Type type;

	public static void Show(Type t)
	{
		type = t;
		ModalMgr.Load("SearchClanModal");
	}

	void onSearch()
	{
		ModalMgr.Hide("SearchClanModal");
		if (type == Type.Match && !string.IsNullOrEmpty(input.text))
		{
			MatchManager.GetPageByName(input.text);
		}
	}
}
