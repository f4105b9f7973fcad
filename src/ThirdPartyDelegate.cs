using System;
using System.Text;
using System.Collections.Generic;
using client;
using com.syvanex.data;
using com.syvanex.user;
using com.syvanex.io;
using Commons;
using UnityEngine;
using System.Collections;
#if UNITY_WP8
using WPLib;
#endif

public enum AccountType {TEMPORARY = 0, REGISTERED};

public abstract class ThirdPartyDelegate : MonoBehaviour {
    // 三种取资源更新服务器的方式
    public const int Disable = 0;                            // 禁止使用资源更新服务器
    public const int SwitchPlayer = 1;                        // 启用资源更新服务器,并允许用户手动选择服务器
    public const int UserCenter = 2;                            // 启用资源更新服务器，而且禁止用户手动选择。

    [HideInInspector]
    public int version = 0;

    static ThirdPartyDelegate instance;
    public abstract void DoLogin();

	public abstract string password { get; }
	public abstract string uin { get; }
	public abstract string UserName { get; }
	public abstract AccountType accountType { get; }
	public abstract string PlatForm { get; }

    protected ThirdPartyDelegate() {
    }

    public virtual void Awake() {
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public static ThirdPartyDelegate Instance
    {
        get {
            return instance;
        }
    }

    public virtual string ForceUpdateUrl
    {
        get {
            return null;
        }
    }

    public virtual string ResourceSite
    {
        get {
            return "http://203.0.113.10:8080/alpha";
        }
    }

    public virtual int PlayerCenterType
    {
        get { return ThirdPartyDelegate.Disable; }
    }

    public virtual bool enableShare()
    {
        return true;
    }

    /// <summary>
    /// Raises the leave main U event.
    /// </summary>
    public virtual void OnLeaveMainUI()
    {

    }

    /// <summary>
    /// Rises when Enter main scene.
    /// </summary>
    public virtual void OnStartMainUI()
    {

    }

	public virtual bool IsDORSALIO {
		get {
			var platform = PlatForm;
			return ("$dorsalio" == platform || "$cmbp" == platform);
		}
	}

    public void OnApplicationPause(bool status)
    {
        if (!status && !Application.loadedLevelName.Equals("Initialize"))
        {
            if (version > 0 && !string.IsNullOrEmpty(ForceUpdateUrl) && !PlatForm.Equals("$duku"))
            {
                StartCoroutine(DetectForceUpdate());
                StartCoroutine(DetectServerChange());
                StartCoroutine(Updater.Instance.StartUpdate());
            }
            IDK.checkHacks();
        }
    }

    public virtual void ShowPlayerCenter()
    {
    }

    /// <summary>
    /// Determines whether this instance can open the specified URL.
    /// 是否可以通过网址方式打开渠道首页
    /// </summary>
    public virtual bool isOpenUrlAllowed()
    {
        return false;
    }

    protected void ClearGameStatus()
    {
		if (GreenHandWizzard.instance != null) {
    	    GreenHandWizzard.instance.Hide();
	    }
		
	    UserManager.Reset();
        AGreenGuider.Reset(true);
        CurrentRoom.instance.Clear();
        RechargeData.cashgemall = -1;
        BattleManager.QuitMode = -2;
        CurrentRoom.Destroy();
		ClientManager.Destroy();
    }
	
	/// <summary>
	/// Scripts like ios, onestore, cmcc can overwrite to trigger the pay, once overwritten, sdk server will not use given oderId, and 'OnAddCashRes()'
	/// would also be ignored.
	/// But sdk server could not use overwritted oderId to fetch order infomation, 'OnReqOrderData(string orderID)' would be invoked to get the oderinfo.
	/// <param name="itemName">Item name.</param>
	/// <param name="rmb">RMB</param>
	/// <param name="serialID">Serial Identify.</param>
	/// <param name="serverId"> giving the sdk server the ability to redirect the recharge res, the revived recharge 
	/// would be wrapped inside ' addcashres' and send back to game server</param>
	/// </summary>
 	public virtual void TriggerBuy (string itemName, int rmb, string serialID, int serverId)
	{
		TDGAVirtualCurrency.OnChargeRequest(serialID, itemName, rmb, "rmb", rmb, "defaultPay");
	}

    public virtual void HandleLoginRet(com.syvanex.io.Octets reservedInfo)
    {
    }

    public virtual void onRoleCreated()
    {
    }

    public virtual void BindRole(int roleId, int serverId)
    {
    }

    public virtual void ConfirmLastPurchase(string orderId)
    {
    }

	/// <summary>
	/// Triggers exit prompt 
	/// returns true for default prompt from U8SDK
	/// returns false when showing its own customized prompt.
	/// </summary>
	/// <returns><c>true</c>, to let u8sdk promt the quit request, <c>false</c> to not.</returns>
	public virtual bool TriggerExit()
	{
		return true;
	}

	public virtual void OnAddCashRes(string serial)
	{
	}

    public IEnumerator DetectServerChange()
    {
        var serverListLoader = new WWW(ResourceSite + "/serverlist?time=" + DateTime.Now.Ticks);
        yield return serverListLoader;
        ServerData[][] servers;
        if (serverListLoader.error != null)
        {
            serverListLoader.Dispose();
            servers = ParseServer(null);
        }
        else
        {
            Encoding encoding = Encoding.GetEncoding("utf-8");
            string serverConfigs = encoding.GetString(serverListLoader.bytes);
            serverListLoader.Dispose();
            servers = ParseServer(serverConfigs);
        }
        int group = PlayerPrefs.GetInt("serverGroup", -1);
        string lastServer = PlayerPrefs.GetString("currentServer");
        if (servers != null && !string.IsNullOrEmpty(lastServer) && group >= 0 && group < servers.Length)
        {
            for (int i = 0; i < servers[group].Length; i ++)
            {
                var serverdata = servers[group][i];
                if (lastServer.Equals(serverdata.serverIdentifier))
                {
                    GsServer.Instance.SetHost(serverdata.serverAddr, serverdata.port);
                    break;
                }
            }
        }
    }
    
    ServerData[][] ParseServer(string serverConfigs)
    {
        bool isNewConfig = string.IsNullOrEmpty(serverConfigs);
        if (isNewConfig)
        {
            serverConfigs = PlayerPrefs.GetString("serverList");
            if (!string.IsNullOrEmpty(serverConfigs))
            {
                byte[] bytes = Convert.FromBase64String(serverConfigs);
                serverConfigs = Encoding.UTF8.GetString(bytes);
            }
            
        } else {
            byte[] bytes = Encoding.UTF8.GetBytes(serverConfigs);
            string str = Convert.ToBase64String(bytes);
            PlayerPrefs.SetString("serverList", str);
            PlayerPrefs.Save();
        }
        if (string.IsNullOrEmpty(serverConfigs))
        {
            return null;
        }
        try
        {
            List<string> logged = LocalDB.instance.Get<string, List<string>>("loginedServers");
            var servers = serverConfigs.Split('\n');
            var serverGroups = new List<ServerData>[5];
            for (int i = 0; i < 5; i++)
            {
                serverGroups[i] = new List<ServerData>();
            }
            foreach (var serverconfig in servers)
            {
                var sp = serverconfig.Split('+');
                if (sp.Length < 6) {
                    continue;
                }
                short port;
                if (!short.TryParse(sp[0], out port))
                {
                    continue;
                }
                int status;
                if (!int.TryParse(sp[4], out status))
                {
                    continue;
                }
                int group;
                if (!int.TryParse(sp[5], out group))
                {
                    continue;
                }
                ServerData data = new ServerData { port = port, serverAddr = sp[1], serverName = sp[2], serverIdentifier = sp[3], status = status, group = group, hasRole = logged != null && logged.Contains(sp[2]) };
                if (sp.Length == 7)
                {
                    data.info = sp[6];
                }
                serverGroups[group].Add(data);
            }
            var parsedServers = new ServerData[5][];
            for (int i = 0; i < 5; i ++)
            {
                parsedServers[i] = serverGroups[i].ToArray();
            }
            return parsedServers;
        }
        catch (Exception)
        {
            return null;
        }
    }

    IEnumerator DetectForceUpdate()
    {
        var versionInfoLoader = new WWW(ForceUpdateUrl + "?" + DateTime.Now.Ticks);
        yield return versionInfoLoader;
        if (versionInfoLoader.error != null)
        {
            versionInfoLoader.Dispose();
            yield break;
        }
        Encoding encoding = Encoding.GetEncoding("utf-8");
        var content = encoding.GetString(versionInfoLoader.bytes);
        versionInfoLoader.Dispose();
        var versionInfo = content.Split(';');
        int verCode;
        if (!int.TryParse(versionInfo[0], out verCode))
        {
            yield break;
        }
        if (verCode > version)
        {
            Debug.Log("Quit");
            Application.Quit();
        }
    }

    public void ShareScreen(string title)
    {
        StartCoroutine(GWPlugin.ShareScreen(title));
    }
}
