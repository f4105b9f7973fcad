using UnityEngine;

/// <summary>
/// Chat channels.
/// </summary>
public enum TalkChannel
{
	Guild,
}

/// <summary>
/// The chat panel, opened on a channel.
/// </summary>
public class ChatContainer : MonoBehaviour
{
	public static ChatContainer instance { get; private set; }

	public TalkChannel channel;

	void Awake()
	{
		instance = this;
	}

	public void Show(TalkChannel channel)
	{
		this.channel = channel;
		NGUITools.SetActive(gameObject, true);
	}
}
