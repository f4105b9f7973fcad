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

	/// <summary>
	/// Places the message at position, in its parent's space when local, else in the world.
	/// </summary>
	public void Set(bool local, Vector3 position)
	{
		if (local)
		{
			transform.localPosition = position;
		}
		else
		{
			transform.position = position;
		}
	}

	public Color Color
	{
		get { return text.color; }
		set { text.color = value; }
	}
}
