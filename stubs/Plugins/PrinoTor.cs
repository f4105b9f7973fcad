// Stand-in for PrinoTor, the voice chat SDK of the room's talk channel. There is no voice chat here, so there
// is none to stop.
public static class PrinoTor
{
	public static void stopVoiceChat()
	{
	}
}
