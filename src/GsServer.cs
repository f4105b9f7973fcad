/*
 * Drives login to the game server over the connection inherited from ConnectionServer. The
 * handlers answer the server's challenge, key exchange and online announcement by sending data
 * back. DoLogin sends a fresh login request and DoRejoin sends a reconnect request. userName and
 * password must be set before any of these run, and DoLogin also packs ext, ext2 and ext3 into its
 * request. OnLoginRet turns the return code into success, a server-full notice or a failure, and
 * the events tell other code about those outcomes and about queue and forbidden notices.
 */
using System;
using UnityEngine;
using gnet;
using com.syvanex.login;

/// <summary>
/// 处理游戏服登陆的逻辑
/// </summary>
public class GsServer : ConnectionServer
{
    /// <summary>
    /// Single shared instance; UserPrompts.Identity reads its serverId to build per-server storage
    /// keys.
    /// </summary>
    public static readonly GsServer Instance = new GsServer();
    public string serverName { get; set; }
    public int serverId { get; set; }
    /// <summary>
    /// Every login path sends userName and password as they stand and nothing here checks them for
    /// null; in DoLogin, Encoding.GetBytes on a null string throws.
    /// </summary>
    public string userName;
    public string password;
    /// <summary>
    /// The ext fields default to empty so DoLogin can encode them directly; whether ext2 and ext3
    /// are empty decides which request layout DoLogin sends.
    /// </summary>
    public string ext = string.Empty;
    public string ext2 = string.Empty;
    public string ext3 = string.Empty;
    public event Action ServerFull;
    /// <summary>
    /// Arguments are count, position and priornum, passed on unchanged by OnWaitingSync.
    /// </summary>
    public event Action<int, int, int> Waiting;
    public event Action<string, int> Fobiden;

    /// <summary>
    /// 挑战服账户密码登陆
    /// </summary>
    /// <param name="challenge"></param>
    public void HandleChallenge(Challenge challenge)
    {
        // The challenge argument is not read; the reply carries the account and password as
        // octets, the literals 1 and 0, and two empty octet buffers.
        var response = new Response(Util.AsOctets(userName), Util.AsOctets(password), 1, new com.syvanex.io.Octets(), 0, new com.syvanex.io.Octets());
        connection.Send(response);
    }

    /// <summary>
    /// 挑战服
    /// </summary>
    /// <param name="challenge"></param>
    public void HandleKeyExchange(KeyExchange challenge)
    {
        // Echoes the received nonce and blkickuser back in a new KeyExchange.
        connection.Send(new gnet.KeyExchange(challenge.nonce, challenge.blkickuser));
    }

    /// <summary>
    /// 挑战服
    /// </summary>
    /// <param name="annonse"></param>
    public void HandleOnlineAnnouse(OnlineAnnounce annonse)
    {
        // Argument order is password first, then userName.
        connection.Send(new CsLogin(password, userName, 1));
    }

    /// <summary>
    /// 渠道sdk登陆
    /// </summary>
    protected override void DoLogin()
    {
        com.syvanex.io.Octets passwd = new com.syvanex.io.Octets(System.Text.Encoding.UTF8.GetBytes(password));//此处密码是token
        com.syvanex.io.Octets account = new com.syvanex.io.Octets(System.Text.Encoding.UTF8.GetBytes(userName));//此处账号是渠道通行证uin

        string deviceId = SystemInfo.deviceUniqueIdentifier;    //获取设备唯一ID
        if (string.IsNullOrEmpty(deviceId))
        {
            deviceId = SystemInfo.deviceUniqueIdentifier;
        }
        // The sent id is the device id, then "---", then GWPlugin.MacAddress; for a device id
        // "abc" it is "abc---" followed by that value.
        deviceId += "---" + GWPlugin.MacAddress;

        //带参数ext的
        if (String.IsNullOrEmpty(ext2) && String.IsNullOrEmpty(ext3))
        {
            // Taken when both ext2 and ext3 are empty: ext's raw UTF-8 bytes go out as they are,
            // with no marshalling.
            connection.Send(new CsAuanyLogin(passwd,
                                            account, new com.syvanex.io.Octets(System.Text.Encoding.UTF8.GetBytes(ext)), 0, deviceId ?? string.Empty, "1.6"));
            return;
        }

        // Otherwise ext is always marshalled first, followed by each non-empty extra in order;
        // with ext2 empty and ext3 set, the buffer holds ext then ext3.
        com.syvanex.io.OctetsStream buffer = new com.syvanex.io.OctetsStream(0);
        buffer.marshal(System.Text.Encoding.UTF8.GetBytes(ext));
        if (!string.IsNullOrEmpty(ext2))
        {
            buffer.marshal(System.Text.Encoding.UTF8.GetBytes(ext2));
        }
        if (!string.IsNullOrEmpty(ext3))
        { 
            buffer.marshal(System.Text.Encoding.UTF8.GetBytes(ext3));
        }
        connection.Send(new CsAuanyLogin(passwd,
                                            account, new com.syvanex.io.Octets(buffer.getBytes()), 0, deviceId ?? string.Empty, "1.6"));

    }

    protected override void DoRejoin()
    {
        // A reconnect sends only the user id from UserManager, with no account or token.
        connection.Send(new CsReconnectLogin(UserManager.GetUserId()));
    }

    public void OnLoginRet(ScLoginRet loginRet)
    {
        // ERR_RECONNEXIST also counts as success, and the actual code is passed on to
        // OnLoginSuccess.
        if (loginRet.retcode == ERROR_CODE.ERR_SUCCESS || loginRet.retcode == ERROR_CODE.ERR_RECONNEXIST)
        {
            OnLoginSuccess(loginRet.retcode);
            // 通知各个渠道账号登陆成功
            ThirdPartyDelegate.Instance.HandleLoginRet(loginRet.reserved);
        }
        else if (loginRet.retcode == ERROR_CODE.ERR_GAMESERVER_FULL)
        {
            Callboard.Show(136);
            // The connection is closed before ServerFull is raised, so listeners see an already
            // closed server.
            Close();
            if (ServerFull != null)
                ServerFull();
        }
        else
        {
            // OnClosed is detached first so that closing this failed connection does not also run
            // OnClosed on top of the failure report.
            connection.ClosedDelegate -= OnClosed;
            OnLoginFailed(FailedType.TokenFailed, loginRet.retcode);

            // 重连时，因为不会主动断开链接，因此需要手动通知
            if (state == State.ReConnecting)
            {
                OnConnectionLost(true);
            }
        }
    }

    public void TriggerForbiden(string reason, int remainTime)
    {
        if (Fobiden != null)
        {
            // Listeners run before Close, while the connection is still open.
            Fobiden(reason, remainTime);
        }

        Close();
    }

    /// <summary>
    /// Does nothing when no one has subscribed to Waiting.
    /// </summary>
    public void OnWaitingSync(int count, int position, int priornum)
    {
        if (Waiting != null)
        {
            Waiting(count, position, priornum);
        }
    }

}
