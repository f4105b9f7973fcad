/*
 * Connects to a room server. SetLoginInfo stores the token and address. Login first measures
 * round-trip time with five pings, then sends the login with the token, and a successful reply
 * points the UDP channel at the same ip and port.
 */
using UnityEngine;
using com.syvanex.fight;
using com.syvanex.gclient;
using com.syvanex.generial;
using com.syvanex.io;

class RoomServer : ConnectionServer
{
    public static readonly RoomServer Instance = new RoomServer();

    private Octets token;
    private const int pingCount = 5;
    private int pingIndex = 0;
	private float lastPingTime = 0f;
	private float currentTotalDelay = 0f;

	public bool willClosed = false;

    /// <summary>
    /// Any current connection is closed before the token, ip and port are replaced; the port is
    /// cast to short.
    /// </summary>
    public void SetLoginInfo(ScLoginRoom info)
    {
        Close();
        token = info.token;
        ip = info.ip;
        port = (short)info.port;
    }

    public void OnLoginRet(ScLoginRet loginRet)
    {
        // Both cleanups run on every reply, whether it reports success or failure.
        com.syvanex.fight.ItemLogger.Destroy();
        client.DataPool.ClearZombieTag();
        if (loginRet.retcode == ERROR_CODE.ERR_SUCCESS)
        {
            UdpChannel.instance.SetServerAddr(ip, port);
            OnLoginSuccess(0);
            client.DataPool.InitAnnoucer();
        }
        else
        {
            // OnClosed is detached before the failure is reported and the connection is closed, so
            // that Close does not also run OnClosed.
            connection.ClosedDelegate -= OnClosed;
            OnLoginFailed(FailedType.TokenFailed, 0);

            Close();
        }
    }

    protected override void DoLogin()
    {
        Ping();
    }

    protected override void DoRejoin()
    {
        connection.Send(new CsLogin(token, ThirdPartyDelegate.Instance.uin, UserManager.GetUserId()));
    }

    public void Ping()
    {
        Send(new CsPing());
        lastPingTime = Time.realtimeSinceStartup;
    }

    public void OnPingRet(long ts)
    {
		// Each reply adds the time since the last Ping. After five replies the average becomes
		// rtti in ms: 0.25 s in total gives 50 ms, and baseClientTime is the current time in ms
		// minus 25, taken as the moment matching the server's ts.
		currentTotalDelay += Time.realtimeSinceStartup - lastPingTime;
		pingIndex++;
        if (pingIndex == pingCount)
        {
            client.DataPool.rtti = client.DataPool.initRtti = (int)(currentTotalDelay * 1000f / pingCount);
			currentTotalDelay = 0f;
            client.DataPool.baseServerTime = ts;
            client.DataPool.baseClientTime = (long)(1000f * Time.realtimeSinceStartup - client.DataPool.initRtti / 2f);

            connection.Send(new CsLogin(token, ThirdPartyDelegate.Instance.uin, UserManager.GetUserId()));
        }
        else
        {
            Ping();
        }
    }

    public override void CreateConnection(int maxRetry = 0)
    {
        // pingIndex is reset so each new connection measures five pings again.
        willClosed = false;
        pingIndex = 0;
        base.CreateConnection(maxRetry);
    }
}
