using System;
using System.Security.Cryptography;
using System.Text;
using com.syvanex.io;
using UnityEngine;


public class AndroidDelegate : ThirdPartyDelegate
{
	#if UNITY_ANDROID
	
	const string JAVA_CLASS = "com.welrador.dorsalio.SDKInterface";
	const string UNITY_CLASS = "com.unity3d.player.UnityPlayer";
	internal static AndroidJavaClass agent;
	static AndroidJavaClass unityClass;
	
	bool isInitialized = false;
	
	string sessionId;
	string username;
	
	string platformSurfix;
	
	public override void TriggerBuy(string itemName, int rmb, string serialID, int serverId)
	{
		base.TriggerBuy(itemName, rmb, serialID, serverId);
		if (platformSurfix.Equals("$ximi")) {
			agent.CallStatic("pay", itemName, itemName, UserManager.GetUserId(), rmb * 100, serialID, UserManager.UserName, UserManager.GetGem(), GsServer.Instance.serverName);
		} else {
			agent.CallStatic("pay", itemName, itemName, UserManager.GetUserId(), rmb * 100, serialID);
		}
	}

	public void SetOrderInfo(string ext1)
	{
		agent.CallStatic("setExtInfo", ext1);
	}
	
	public void SetOrderInfo(string ext1, string ext2)
	{
		agent.CallStatic("setExtInfo", ext1, ext2);
	}
	
	public override void HandleLoginRet(com.syvanex.io.Octets reservedInfo)
	{
		if (reservedInfo.size () == 0)
			return;
		
		OctetsStream os = new OctetsStream(reservedInfo);
		username = os.unmarshal_String(Encoding.UTF8);
		if (platformSurfix.Equals("$dorsalio")) {
			int type = os.unmarshal_int();
			string ut = os.unmarshal_String(Encoding.UTF8);
			agent.CallStatic("onUserInfo", type, ut, username);
		} else if (platformSurfix.Equals("$xmwa")) {
			string pid = os.unmarshal_String(Encoding.UTF8);
			string char_name = os.unmarshal_String(Encoding.UTF8);
			agent.CallStatic("onUserInfo", pid, char_name);
		} else if (platformSurfix.Equals("$qihu") || platformSurfix.Equals("$yycq")) {
			agent.CallStatic("onUserInfo", username);
		} else if (platformSurfix.Equals("$shwa")) {
			string pwd = os.unmarshal_String(Encoding.UTF8);
			agent.CallStatic("onUserInfo", username, pwd);
		}
	}
	
	public void onServerIdFetched() {
		if (platformSurfix.Equals("$ppst")) {
			agent.CallStatic("onUserInfo", GsServer.Instance.serverId);
		} else if (platformSurfix.Equals("$yiwa")) {
			agent.CallStatic("onUserInfo", UserManager.GetUserId(), UserManager.userInfo.pro.rank, UserManager.userInfo.pro.name);
		}
	}
	
	public void onLoginSuccess(string sid)
	{
		sessionId = sid;
		ClearGameStatus();
		SdkHandler.Instance.SdkLoginSuccess();
	}
	
	public override void onRoleCreated() {
		if (platformSurfix.Equals("$ppst")) {
			agent.CallStatic("onRoleCreated", GsServer.Instance.serverId);
		}
	}
	
	public void continueExit()
	{
		Debug.Log("Quit");
		Application.Quit();
	}
	
	public void onLoginFailed(string code) {
		DoLogin();
	}
	
	public override void Awake() {
		base.Awake();
		unityClass = new AndroidJavaClass(UNITY_CLASS);
		agent = new AndroidJavaClass(JAVA_CLASS);
		platformSurfix = agent.CallStatic<string>("getPlatform");
	}
	
	void init()
	{
		if (!isInitialized)
		{
			username = GWPlugin.MacAddress;
			isInitialized = true;
			AndroidJavaObject activity = unityClass.GetStatic<AndroidJavaObject>("currentActivity");
			agent.CallStatic("init", activity);
		}
	}
	
	public override void DoLogin()
	{
		init();
		agent.CallStatic("login");
	}
	
	
	public override string password
	{
		get
		{
			return sessionId;
		}
	}
	
	public override string uin
	{
		get
		{
			return username + platformSurfix;
		}
	}
	
	public override string UserName
	{
		get
		{
			return username;
		}
	}
	
	public override AccountType accountType
	{
		get
		{
			return AccountType.REGISTERED;
		}
	}
	
	public override string PlatForm {
		get {
			return platformSurfix;
		}
	}
	
	public override int PlayerCenterType {
		get {
			return agent.CallStatic<int>("playerCenterType");
		}
	}
	
	public override void ShowPlayerCenter ()
	{
		agent.CallStatic("showPlayerCenter");
	}
	
	public void setUserName(string uin)
	{
		username = uin;
	}
	
	public string getUserName()
	{
		return username;
	}
	
	public void setExtInfo(string ext)
	{
		GsServer.Instance.ext = ext;
	}
	
	public void setExtInfo2(string ext2)
	{
		GsServer.Instance.ext2 = ext2;
	}
	
	public void setExtInfo3(string ext3)
	{
		GsServer.Instance.ext3 = ext3;
	}

	public override void OnLeaveMainUI ()
	{
		agent.CallStatic("onLeaveMainUI");
	}
	
	public override void OnStartMainUI ()
	{
		agent.CallStatic("onStartMainUI");
	}
	
	public void OnBack ()
	{
		if (!isInitialized)
			return;
		
		if (RoomServer.Instance.IsConnected)
		{
			return;
		}
		
		agent.CallStatic("onBack");
	}

	public override bool TriggerExit ()
	{
		if (!isInitialized)
			return true;
		
		return agent.CallStatic<bool> ("exit");
	}
	
	public override string ForceUpdateUrl {
		get {
			return ResourceSite + "/forceup/" + platformSurfix.Substring(1);
		}
	}
	
	public override string ResourceSite {
		get {
			return "http://cdn.game.example/android7";
		}
	}
	
	public override bool enableShare()
	{
		return GWPlugin.isShareEnabled();
	}
	
	public override void BindRole(int roleId, int serverId) {
		agent.CallStatic("BindRoleId", UserManager.GetUserId(), GsServer.Instance.serverId);
	}
	#endif
}

public class CMGEIOSDelegate : JailBreakDelegate
{
}

public class DefaultDelegate : ThirdPartyDelegate
{

	public override void DoLogin ()
	{
		ClearGameStatus();
		LevelLoader.Instance.LoadLevel("Login");
	}
	
	public override string password
	{
		get
		{
			return GlobalConfigs.Password;
		}
	}
	
	public override string uin
	{
		get
		{
			return GlobalConfigs.UserName + "$cyyd";
		}
	}
	
	public override string UserName
	{
		get
		{
			return GlobalConfigs.UserName;
		}
	}
	
	public override AccountType accountType
	{
		get
		{
			return AccountType.REGISTERED;
		}
	}

	public override string PlatForm {
		get {
			return "Default";
		}
	}
	
	public override void TriggerBuy (string itemName, int rmb, string serialID, int serverId)
	{

	}
	
	public override int PlayerCenterType {
		get {
			return 0;
		}
	}
	
	public override string ForceUpdateUrl {
		get {
			return ResourceSite + "/forceup/tngb";
		}
	}
	
	public override string ResourceSite {
		get {
			return System.Environment.GetEnvironmentVariable("RESOURCE_SITE") ?? "http://cdn.game.example/ios7";
		}
	}
}
