using UnityEngine;

/// <summary>
/// A line of text floating in the world, such as a trophy message.
/// </summary>
public class Message3D : MonoBehaviour
{
	public UILabel text;

	public string Content
	{
		get { return text.text; }
		set { text.text = value; }
	}

	public Color Color
	{
		get { return text.color; }
		set { text.color = value; }
	}
}
