// Stand-in for NGUIHTML, the NGUI add-on that lays out a small HTML subset as labels and sprites. It keeps the
// html it was given; its size is that of the text without the tags, in font units as a label's.
using System.Text.RegularExpressions;
using UnityEngine;

public class NGUIHTML : UIWidget
{
	public string html = "";

	public override Vector2 relativeSize
	{
		get
		{
			string[] lines = Regex.Replace(Regex.Replace(html ?? "", @"<br\s*/?>", "\n", RegexOptions.IgnoreCase), "<[^>]*>", "").Split('\n');
			int longest = 0;
			foreach (string line in lines)
				longest = Mathf.Max(longest, line.Length);
			return longest == 0 ? Vector2.one : new Vector2(longest, lines.Length);
		}
	}
}
