using System.Text;
using com.syvanex.data;

/// <summary>
/// Texts by id from the Text asset. An id with no text answers an empty string.
/// </summary>
public static class TextPool
{
	private static TextMgr textMgr;

	public static void Load(TextMgr mgr)
	{
		textMgr = mgr;
	}

	public static string Get(int id)
	{
		string text;
		return textMgr.texts.TryGetValue(id, out text) ? text : string.Empty;
	}

	public static string Get(int id, params object[] args)
	{
		string text = Get(id);
		return args == null || args.Length == 0 ? text : string.Format(text, args);
	}

	public static string GetConcept(int id)
	{
		string text;
		return textMgr.concepts.TryGetValue(id, out text) ? text : string.Empty;
	}

	public static string GetConcept(int id, params object[] args)
	{
		string text = GetConcept(id);
		return args == null || args.Length == 0 ? text : string.Format(text, args);
	}

	/// <summary>
	/// Appends a text to the characters to be rendered into the font ahead of use.
	/// </summary>
	public static void PreCache(int id, ref StringBuilder sb)
	{
		sb.Append(Get(id));
	}
}
