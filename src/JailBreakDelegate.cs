/*
 * Bridges the game to a native iOS platform SDK linked into the app, whose functions are bound
 * with DllImport("__Internal"). DoLogin starts the SDK login. LoginSuccess, LoginFailed and
 * SetUserName take the results. LoginSuccess then hands off to SdkHandler, which reads uin and
 * password from here to open the game-server connection. The platform suffix read in Awake is
 * appended to the username to form uin and is used to build the force-update address.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System;
using System.Text;
using Commons;
using com.syvanex.io;

public class JailBreakDelegate : ThirdPartyDelegate
{
	bool isInitialized = false;
	string sessionId;
	string username;
	/// <summary>
	/// Read once in Awake; enableShare and ForceUpdateUrl dereference it, so they must not run
	/// before Awake.
	/// </summary>
	string platformSurfix ;
	#region c wrapper interface
	[DllImport("__Internal",EntryPoint="WPPlatform")]
	static extern string WPPlatform();

	[DllImport("__Internal",EntryPoint="WPInit")]
	static extern bool WPInit();

	[DllImport("__Internal",EntryPoint="WPLogin")]
	static extern void WPLogin();

	[DllImport("__Internal",EntryPoint="WPPay")]
	static extern void WPPay(string itemName, string itemId, int userId, int rmb, string serialId, string serverId);

	[DllImport("__Internal",EntryPoint="WPPlayerCenterType")]
	static extern int WPPlayerCenterType();

	[DllImport("__Internal",EntryPoint="WPShowPlayerCenter")]
	static extern void WPShowPlayerCenter();

	[DllImport("__Internal",EntryPoint="WPLeaveMainUI")]
	static extern void WPLeaveMainUI();

	[DllImport("__Internal",EntryPoint="WPEnterMainUI")]
	static extern void WPEnterMainUI();

	[DllImport("__Internal",EntryPoint="WPForceUpdateUrl")]
	static extern string WPForceUpdateUrl();

	#endregion

	/// <summary>
	/// The session id must be stored before SdkLoginSuccess, which reads it back through password;
	/// game state and any open game-server connection are cleared first so the new account starts
	/// fresh.
	/// </summary>
	public void LoginSuccess(string sid)
	{
	    sessionId = sid;
		ClearGameStatus();
	    if (GsServer.Instance != null)
	    {
			GsServer.Instance.Close();
        }
		SdkHandler.Instance.SdkLoginSuccess();
	}
	public void LoginFailed()
	{
		DoLogin();
	}
	public void SetUserName(string uin)
	{
	    username = uin;
	}
	public void SetExtInfo(string ext)
	{
	    GsServer.Instance.ext = ext;
	}
	public override void TriggerBuy (string itemName, int rmb, string serialID, int serverId)
	{
		base.TriggerBuy (itemName, rmb, serialID, serverId);
		// The item name is sent as both name and id, and the amount is multiplied by 100, so rmb 6
		// goes out as 600; the base call first records the charge request.
		WPPay (itemName, itemName, UserManager.GetUserId (), rmb*100, serialID,serverId.ToString() );
    }
	#region implements
	public override void Awake()
	{
        base.Awake();
        
		platformSurfix = WPPlatform();
	}
	public override void HandleLoginRet(Octets reservedInfo)
	{
		// An empty payload keeps the current username; otherwise it is replaced by a UTF-8 string
		// read from the stream.
		if (reservedInfo.size() == 0) {
			return;
		}
		OctetsStream os = new OctetsStream(reservedInfo);
		username = os.unmarshal_String(Encoding.UTF8);
    }

	public void continueExit()
	{
		Debug.Log("Quit");
		Application.Quit();
	}

	public void onLoginFailed(string code)
	{
        DoLogin();
	}

	/// <summary>
	/// Only the first call runs the native init and returns its result, after seeding username with
	/// the MAC address; every later call returns false.
	/// </summary>
	bool init()
	{
		if (!isInitialized)
		{
		    username = GWPlugin.MacAddress;
			isInitialized = true;
			return WPInit();
        }

		return false;
	}
	public override void DoLogin()
	{
		// On the first call WPLogin runs only if native init reported false; every later call goes
		// straight to WPLogin, which is how LoginFailed retries.
		if (!init())  {
    	    WPLogin();
        }
	}
    
    public override bool enableShare()
    {
		return !platformSurfix.Equals("$25pp");
    }

    public override string password
	{
		get {
		    return sessionId;
		}
	}
	public override string uin
	{
		get {
		    // Account name sent to the game server: the username with the platform suffix
		    // appended.
		    return username + platformSurfix;
		}
	}
	public override string UserName
	{
		get {
		    return username;
		}
	}
	public override AccountType accountType
	{
		get {
		    return AccountType.REGISTERED;
		}
	}
	public override string PlatForm
	{
		get {
			return platformSurfix;
		}
	}

	public override int PlayerCenterType
	{
	    get {
	        return WPPlayerCenterType();
	    }
	}

	public override void ShowPlayerCenter()
	{
		WPShowPlayerCenter();
	}

	public override void OnLeaveMainUI()
	{
		WPLeaveMainUI();
	}
	public override void OnStartMainUI()
	{
		WPEnterMainUI();
	}

	public override string ForceUpdateUrl
	{
		get {
			// Substring(1) drops the suffix's first character, so a suffix "$abc" yields
			// ResourceSite + "/forceup/abc"; an empty suffix throws here.
			return ResourceSite + "/forceup/" + platformSurfix.Substring(1);
		}
	}
	public override string ResourceSite
	{
		get {
			return "http://cdn.example/ios7";
		}
	}
	#endregion
}
