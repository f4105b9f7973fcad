// Stand-in for GWPlugin, the game's native bridge to the phone (device MAC address, share sheet, voice chat,
// SIGPIPE handling). There is no phone here: the MAC address is this machine's, sharing is not available,
// and the other calls only keep what they were given.
using System.Collections;
using System.Linq;
using System.Net.NetworkInformation;

public static class GWPlugin
{
	public static bool shareInReview;
	public static string voicePlatform;
	public static string voiceUserName;
	public static int voiceServerId;
	public static int voiceUserId;

	public static string MacAddress
	{
		get
		{
			var nic = NetworkInterface.GetAllNetworkInterfaces()
				.FirstOrDefault(n => n.NetworkInterfaceType != NetworkInterfaceType.Loopback && n.GetPhysicalAddress().GetAddressBytes().Length > 0);
			return nic == null ? string.Empty : string.Join(":", nic.GetPhysicalAddress().GetAddressBytes().Select(b => b.ToString("X2")).ToArray());
		}
	}

	public static void InitShare(bool isInReview)
	{
		shareInReview = isInReview;
	}

	public static bool isShareEnabled()
	{
		return false;
	}

	public static void ShareImage(string content, string url)
	{
	}

	public static IEnumerator ShareScreen(string title)
	{
		yield break;
	}

	public static void IgnoreBrokenPipe()
	{
	}

	public static void initVoiceChat(string platform, string userName, int serverId, int userId)
	{
		voicePlatform = platform;
		voiceUserName = userName;
		voiceServerId = serverId;
		voiceUserId = userId;
	}
}
