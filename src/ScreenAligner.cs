using UnityEngine;

/// <summary>
/// Screen rects in pixels, origin bottom left like touch positions.
/// </summary>
public static class ScreenAligner
{
	public static Rect GetScreeenRect(RectType type)
	{
		float width = Screen.width;
		float height = Screen.height;
		switch (type)
		{
			case RectType.leftHalf:
				return new Rect(0f, 0f, width / 2f, height);
			case RectType.rightHalf:
				return new Rect(width / 2f, 0f, width / 2f, height);
			default:
				return new Rect(0f, 0f, width, height);
		}
	}
}
