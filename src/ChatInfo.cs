/*
 * One chat channel's id and isRole flag, with its ordered message history.
 */
using System.Collections.Generic;

public class ChatInfo
{
	public ChatInfo()
	{
	}

	public bool isRole;

	public int id;

	public LinkedList<NativeMessage> messageHistory = new LinkedList<NativeMessage>();
}
