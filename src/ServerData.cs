/// <summary>
/// One line of the resource site's server list: port+address+name+id+status+group[+info].
/// </summary>
public class ServerData
{
	public short port;
	public string serverAddr;
	public string serverName;
	public string serverIdentifier;
	public int status;
	public int group;
	public bool hasRole;
	public string info;
}
