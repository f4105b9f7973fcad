/*
 * A chat message with sender id and name, text, and creation time.
 */
using UnityEngine;

public class NativeMessage
{
	/// <summary>
	/// Stamps the message with Time.time, the seconds since the game started.
	/// </summary>
	public NativeMessage()
	{
		this.time = Time.time;
	}

	public float time;

	public int roleid_from;

	public string rolename_from;

	public string content;
}
