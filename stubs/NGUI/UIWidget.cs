// Stand-in for NGUI's widgets (UIWidget, UILabel, UISprite, UITexture) and the assets they point at (UIAtlas,
// UIFont, UIDrawCall). Nothing is drawn: each widget keeps its state (text, colour, alpha, sprite, texture,
// depth, size) so that a screen can be read. Sizes follow NGUI 2: a widget spans its transform's scale, times
// its relative size (a label's is its text in font units).
using System.Collections.Generic;
using UnityEngine;

public abstract class UIWidget : MonoBehaviour
{
	public enum Pivot { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

	public Color color = Color.white;
	public Pivot pivot = Pivot.Center;
	public int depth = 0;

	Transform mTrans;

	public float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }

	public Transform cachedTransform { get { if (mTrans == null) mTrans = transform; return mTrans; } }

	// Size in the widget's own units; its transform's scale turns it into pixels.
	public virtual Vector2 relativeSize { get { return Vector2.one; } }

	public int width { get { return Mathf.RoundToInt(cachedTransform.localScale.x * relativeSize.x); } }

	public int height { get { return Mathf.RoundToInt(cachedTransform.localScale.y * relativeSize.y); } }

	// Where the pivot sits inside the widget, from (0,0) bottom-left to (1,1) top-right.
	public Vector2 pivotOffset
	{
		get
		{
			int p = (int)pivot;
			return new Vector2((p % 3) * 0.5f, 1f - (p / 3) * 0.5f);
		}
	}

	public virtual void MakePixelPerfect()
	{
		Vector3 pos = cachedTransform.localPosition;
		cachedTransform.localPosition = new Vector3(Mathf.Round(pos.x), Mathf.Round(pos.y), pos.z);
	}
}

public class UILabel : UIWidget
{
	public UIFont font;
	public string text = "";
	public int lineWidth = 0;
	public Color effectColor = Color.black;

	// The text without NGUI's [rrggbb] and [-] colour codes.
	public static string StripSymbols(string text)
	{
		var sb = new System.Text.StringBuilder(text.Length);
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (c == '[')
			{
				if (i + 2 < text.Length && text[i + 1] == '-' && text[i + 2] == ']') { i += 2; continue; }
				if (i + 7 < text.Length && text[i + 7] == ']' && IsHex(text, i + 1, 6)) { i += 7; continue; }
			}
			sb.Append(c);
		}
		return sb.ToString();
	}

	static bool IsHex(string s, int start, int count)
	{
		for (int i = start; i < start + count; i++)
			if (!System.Uri.IsHexDigit(s[i])) return false;
		return true;
	}

	// One unit a character and a line, as a label's scale is its font size.
	public override Vector2 relativeSize
	{
		get
		{
			string[] lines = StripSymbols(text ?? "").Split('\n');
			int longest = 0;
			foreach (string line in lines)
				longest = Mathf.Max(longest, line.Length);
			if (longest == 0) return Vector2.one;
			return new Vector2(longest, lines.Length);
		}
	}
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
	public bool fillCenter = true;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
	public Rect uvRect = new Rect(0f, 0f, 1f, 1f);

	// The texture's own size in pixels, as NGUI does.
	public override void MakePixelPerfect()
	{
		if (mainTexture != null)
		{
			Vector3 scale = cachedTransform.localScale;
			cachedTransform.localScale = new Vector3(Mathf.RoundToInt(mainTexture.width * uvRect.width), Mathf.RoundToInt(mainTexture.height * uvRect.height), scale.z);
		}
		base.MakePixelPerfect();
	}
}

public class UIAtlas : MonoBehaviour
{
}

public class UIFont : MonoBehaviour
{
	// The game's two shared fonts, set once the font prefabs are loaded.
	public static UIFont myh;
	public static UIFont myh18;

	public Font dynamicFont;

	// The characters asked to be ready in the dynamic font's texture.
	public readonly HashSet<char> precached = new HashSet<char>();

	public void PrecacheText(string text)
	{
		if (string.IsNullOrEmpty(text)) return;
		foreach (char c in text)
			precached.Add(c);
	}
}

// NGUI batches widgets into draw calls; there are none to clear here.
public class UIDrawCall : MonoBehaviour
{
	public static void Clear()
	{
	}
}
