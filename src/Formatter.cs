/*
 * Turns numbers, chat text and times into display strings. Number helpers add signs or units.
 * Filter cleans user text and can strip colour tags plus a pattern list read once from TextPool.
 * The date helpers format a DateTime, or an int time converted through CalendarUtil.timeToServer.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using com.syvanex.data;

public static class Formatter
{
	public static string ToPercent(int num)
	{
		// Only positive values get a plus sign: 5 gives "+5%", 0 gives "0%" and -3 gives "-3%".
		return num > 0 ? string.Format("+{0}%", num) : string.Format("{0}%", num);
	}
	
	public static string ToPercentTotal(int num)
	{
		// Shows the value as an offset from 100: -20 gives "80%".
		return string.Format("{0}%", 100 + num);
	}
	public static string ToSymbol(int num)
	{
		return num > 0 ? string.Format("+{0}", num) : string.Format("{0}", num);
	}
	
	public static string ToMiriade(int num, int basic = 100000000, bool lower = true)
	{
		// At or above basic, the value is shown in units of ten thousand, truncated: 123456789
		// gives "12345w".
		return num >= basic ? string.Format(lower ? "{0}w" : "{0}W", num / 10000) : string.Format("{0}", num);
	}
	
	public static string ToMiriade(long num, long basic, bool lower = false)
	{
		return num >= basic ? string.Format(lower ? "{0}w" : "{0}W", num / 10000L) : string.Format("{0}", num);
	}
	
	public static string ToThousand(int val, int basic = 1000)
	{
		// Values below 1 give an empty string.
		if (1 > val)
		{
			return string.Empty;
		}
		if (val >= basic)
		{
			// The value is always divided by 1000, whatever basic is: 1500 with the default basic
			// gives "1K".
			return string.Format("{0}K", val / 1000);
		}
		return val.ToString(CultureInfo.InvariantCulture);
	}
	
	public static readonly Regex WhiteRegex = new Regex("[ ]{2,}", RegexOptions.None);
	public static string[] CodeSeps = { "_|_" };
	public static readonly Regex EndCode = new Regex("\\[-\\]", RegexOptions.None);
	public static readonly Regex BeginCode = new Regex("\\[[a-fA-F\\d]{6}\\]", RegexOptions.None);
	public static LinkedList<Regex> CodeRegex;

	public static string Filter(string src, bool fore = false, bool code = false)
	{
		// src must not be null, because Trim is called first.
		src = src.Trim();
		if (fore)
		{
			src = WhiteRegex.Replace(src, " ");
			// Both spellings of a tag opener become "<.a".
			src = src.Replace("<a", "<.a");
			src = src.Replace("< a", "<.a");
		}
		if (code)
		{
			// The pattern list is built once and cached. If concept 60001 is empty, the list stays
			// empty and is not read again.
			if (CodeRegex == null)
			{
				CodeRegex = new LinkedList<Regex>();
				string seps = TextPool.GetConcept(60001);
				if (!string.IsNullOrEmpty(seps))
				{
					string[] concepts = seps.Split(CodeSeps, StringSplitOptions.None);
					for (int i = 0; i < concepts.Length; i++)
					{
						if (concepts[i].Length > 0)
						{
							// Empty pieces between separators are skipped, so "a_|__|_b" yields
							// two patterns.
							CodeRegex.AddLast(new Regex(concepts[i]));
						}
					}
				}
			}
			foreach (Regex regex in CodeRegex)
			{
				src = regex.Replace(src, string.Empty);
			}
			src = EndCode.Replace(src, string.Empty);
			// Removes six-hex-digit colour openers such as "[ff0000]" and closers "[-]".
			src = BeginCode.Replace(src, string.Empty);
		}
		// Removes the literal two-character sequence backslash-n, not real newlines.
		return src.Replace("\\n", string.Empty);
	}
	
	public static bool IsPhone(string src) 
	{ 
		return true;
	}
	
	public static string ToDayDate(this DateTime dt)
	{
		return dt.ToString("yyyy.MM.dd");
	}
	
	public static string ToHourDate(this DateTime dt)
	{
		return dt.ToString("MM月dd日HH时");
	}
	
	public static string ToDayDate(int desttime)
	{
		return CalendarUtil.timeToServer(desttime).ToDayDate();
	}
	
	public static string ToHourDate(int desttime)
	{
		return CalendarUtil.timeToServer(desttime).ToHourDate();
	}
}
