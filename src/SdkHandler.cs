/*
 * Persistent singleton that links platform SDK events to the game. It opens the game-server
 * connection after an SDK login and resets the client managers and picks the next scene on server
 * login. After a long pause it tears the session down and logs in again. It also runs a
 * once-per-second alive check on both server connections, uploads stored crash reports and
 * throttled error logs over HTTP, and schedules Android local notifications through a Java
 * AlarmReceiver whenever the app is paused.
 */
using UnityEngine;
using System.Collections;
using System;
using client;
using syvanex;
using com.syvanex.user;
using System.Collections.Generic;
using Commons;
using com.syvanex.data;
using com.syvanex.io;

// Script for handling sdk events and generic entry
public class SdkHandler : MonoBehaviour {
    static SdkHandler instance;
	static float lastInActiveTime;
	AndroidJavaObject alarmReceiver;

	public static SdkHandler Instance
	{
		get {return instance; }
	}

	private void Awake()
	{
	    // A newer handler replaces an older one: the old object is destroyed, and removing
	    // OnGsLogin before adding it keeps exactly one subscription on the shared GsServer event
	    // however many times this runs.
	    if (instance != null)
        {
            Destroy(instance.gameObject);
        }
		instance = this;
        GsServer.Instance.LoginSuccess -= OnGsLogin;
        GsServer.Instance.LoginSuccess += OnGsLogin;
        DontDestroyOnLoad(gameObject);

		alarmReceiver = new AndroidJavaObject("com.welrador.AlarmReceiver");
	}
    bool uploading;
    float lastUploadTime;
	public void Start()
	{
		// init talking data
		TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", ThirdPartyDelegate.Instance.PlatForm);

        StartCoroutine(CheckNetworkConnection());
        lastInActiveTime = Time.realtimeSinceStartup;
        StartCoroutine(UpdateCrashLog());

	    Application.RegisterLogCallback(CaptureLog);
	}

	void OnSpeedHackerDetected()
	{
		Util.Quit();
	}

	public void Exit()
	{
		Util.Quit();
	}

	public void onVoiceMessage(string voiceMessage)
	{
		// Expects "roleId+textId", e.g. "12+5" gives role 12 and text 5; an unparsable part
		// becomes 0, and a message without "+" throws on tokens[1].
		string[] tokens = voiceMessage.Split('+');
		int roleId, textId;
		int.TryParse(tokens[0], out roleId);
		int.TryParse(tokens[1], out textId);
		WarTalker.Voice (roleId, TextPool.Get (578, textId));
        AudioManager.OnVoiceStart();
	}

    public void onAllVoiceMessageFinished()
    {
        AudioManager.OnVoiceEnd();
    }

    IEnumerator UpdateCrashLog()
    {
        Debug.Log("Enter crash Log Updater");
        CrashReport[] lastReport = CrashReport.reports;
        if (lastReport == null)
        {
            Debug.Log("No Log!!");
            yield break;
        }
        foreach (CrashReport r in lastReport)
        {
            Debug.Log("start crash Log Updater");
            WWWForm logForm = new WWWForm();
            String timeStr = String.Format("{0:yyyyMMddHHmmss}",r.time);
            logForm.AddField("time", timeStr);
            logForm.AddField("content", r.text);

            WWW post = new WWW((System.Environment.GetEnvironmentVariable("REPORT_SITE") ?? "http://192.168.1.5") + "/clientcrash", logForm);
            yield return post;
            // A report is removed only after a successful post, so failed ones remain for the next
            // run of this coroutine.
            if (post.error == null)
            {
				r.Remove();
            }
            post.Dispose();
            Debug.Log("post success");
        }
    }

    public IEnumerator UploadDebugInfo(string content)
    {
        WWWForm logForm = new WWWForm();
        String timeStr = String.Format("{0:yyyyMMddHHmmss}", DateTime.Now);
        logForm.AddField("time", timeStr);
        logForm.AddField("content",content);
        WWW post = new WWW((System.Environment.GetEnvironmentVariable("REPORT_SITE") ?? "http://192.168.1.5") + "/clientcrash", logForm);
		yield return post;
        post.Dispose();
    }
    void CaptureLog(string condition, string stacktrace, LogType type)
    {
        if (uploading)
        {
            return;
        }
        // At most one upload is in flight and none starts within 30 s of the last finished one;
        // since lastUploadTime starts at 0, errors in the first 30 s of play are not sent.
        if (Time.time - lastUploadTime < 30)
        {
            return;
        }
        if (type == LogType.Exception || type == LogType.Error)
        {
            StartCoroutine(UploadException(condition, stacktrace));
        }
    }

    IEnumerator UploadException(string condition, string stacktrace)
    {
        uploading = true;
        WWWForm logForm = new WWWForm();
        String timeStr = String.Format("{0:yyyyMMddHHmmss}", DateTime.Now);
        logForm.AddField("time", timeStr);
        var content = "condition:" + (string.IsNullOrEmpty(condition) ? string.Empty : condition) + "\r\n\r\n" + (string.IsNullOrEmpty(stacktrace) ? string.Empty : stacktrace);
        logForm.AddField("content", content);

        WWW post = new WWW((System.Environment.GetEnvironmentVariable("REPORT_SITE") ?? "http://192.168.1.5") + "/clientexception", logForm);
		yield return post;
        post.Dispose();
        // Set only after the post completes, so the 30 s window in CaptureLog counts from the end
        // of an upload.
        lastUploadTime = Time.time;
        uploading = false;
    }
    public static float LastActiveTime
    {
        get
        {
            // Reads the current instance's lastUploadTime; throws if no SdkHandler exists yet.
            return SdkHandler.instance.lastUploadTime;
        }
    }

    public void OnApplicationPause(bool status)
    {
        // Going to background: stamp the time for the idle check on resume, end the analytics
        // session, and replace any pending notifications with a fresh schedule.
        if (status) {
            lastInActiveTime = Time.realtimeSinceStartup;
			this.ResumeCheckAlive();
            TalkingDataGA.OnEnd();
            ResetNotification();
            ScheduleNotification();
        } else {
            DataPool.OnApplicationRestored();

            bool isConnected = CurrentRoom.isInOnlineGame;
			float idleSec = Time.realtimeSinceStartup - lastInActiveTime;
			lastInActiveTime = Time.realtimeSinceStartup;
            // disconnect from server and login again if idle for too long(3mins), close connection first if sever is pending 
            if (idleSec > 60*3  || (idleSec > 16 && isConnected)) {
				// quit current room
				ClientManager.Destroy();
				if (isConnected) {
    				RoomServer.Instance.Close();
				}
				if (GsServer.Instance.IsConnected) {
					GsServer.Instance.Close();
				}
				ThreadSyncher.Clear();
	            ThirdPartyDelegate.Instance.DoLogin();
            }
			// Resets both connections' lastReceivedTime to the current Time.time, the value the
			// alive checks see after the pause.
			this.ResumeCheckAlive();
			// restore talking data
			TalkingDataGA.OnStart("YOUR_TALKINGDATA_APP_ID", ThirdPartyDelegate.Instance.PlatForm);
            // The player is back, so every scheduled notification is cancelled.
            ResetNotification();
        }
    }
    void ScheduleNotification()
    {
        if (!Config.isInitialized)
        {
            return;
        }
		List<LocLocalNotifi> notifications = GameData.instance.notifications;

        // The shared GameData list is reordered in place by RandomShufle, then its first entry
        // fires 30 minutes from now; an empty list throws at notifications[0].
        Util.RandomShufle(notifications);
        System.DateTime now = System.DateTime.Now;
        System.DateTime ninJutsuTime = now.AddMinutes(30);
		AndroidNotification(notifications[0].content, ninJutsuTime);

		DateTime nextNoonTime = new DateTime(ninJutsuTime.Year, ninJutsuTime.Month, ninJutsuTime.Day, 12, 30, 0);
		DateTime nextEveningTime = new DateTime(ninJutsuTime.Year, ninJutsuTime.Month, ninJutsuTime.Day, 19, 30, 0);
        // Entry i fires at 12:30 and 19:30 on the i-th day after the day of that 30-minute point;
        // e.g. paused Monday 23:50, the first fires Tuesday 00:20 and entry 1 on Wednesday at
        // 12:30 and 19:30.
        for (int i = 1; i < notifications.Count; i ++)
        {
            nextNoonTime = nextNoonTime.AddDays(1);
			AndroidNotification(notifications[i].content, nextNoonTime);
            
            nextEveningTime = nextEveningTime.AddDays(1);
			AndroidNotification(notifications[i].content, nextEveningTime);
        }

        // Each gacha timer still running gets one notification when its remaining seconds run out.
        int timeLeft = ActivityManager.GachaSuperRemain;
        if (timeLeft > 0)
        {
			System.DateTime time = System.DateTime.Now.AddSeconds(timeLeft);
			AndroidNotification(TextPool.Get(639, null), time);
        }
        timeLeft = ActivityManager.GachaCommonRemain;
        if (timeLeft > 0)
        {
			System.DateTime time = System.DateTime.Now.AddSeconds(timeLeft);
			AndroidNotification(TextPool.Get(640, null), time);
        }
    }

	void AndroidNotification(string content, System.DateTime time)
	{
		// The target time becomes whole seconds from now, truncated, e.g. 90.7 s ahead passes 90.
		alarmReceiver.CallStatic("startAlarm", "等你征战", content, (int)(time - DateTime.Now).TotalSeconds);
	}
	void ResetNotification()
	{
		alarmReceiver.CallStatic("cancelAll");
    }

    IEnumerator CheckNetworkConnection()
    {
		while (enabled) {
			// Skipped while ThreadSyncher is paused, which OnGsLogin sets before loading; the game
			// server gets 70 in an online game and 50 otherwise, the room server always 10.
			if (!ThreadSyncher.Pause) {
				GsServer.Instance.CheckAlive(CurrentRoom.isInOnlineGame ? 70 : 50);
				RoomServer.Instance.CheckAlive(10);
            }
            yield return new WaitForSeconds(1);
        }
    }

	public void ResumeCheckAlive()
	{
		if (GsServer.Instance != null) {
			GsServer.Instance.lastReceivedTime = Time.time;
    	}
		if (RoomServer.Instance != null) {
			RoomServer.Instance.lastReceivedTime = Time.time;
    	}
	}

	public void SdkLoginSuccess()
	{
		// Reads the delegate's credentials, so the delegate must have stored its session before
		// calling here, as JailBreakDelegate.LoginSuccess does.
		string username = ThirdPartyDelegate.Instance.uin;
		string pwd = ThirdPartyDelegate.Instance.password;
		GsServer.Instance.userName = username;
		GsServer.Instance.password = pwd;
		GsServer.Instance.CreateConnection(10);
	}

	public void setExtInfo(string extInfo)
	{
	    GsServer.Instance.ext = extInfo;
    }
	[HideInInspector]
	public bool isUpdating;
	public void UpdateFailed()
	{
		isUpdating = false;
    }

	public void shareFinished()
	{
		GsServer.Instance.Send(new CsSNSShared());
    }

	public void GoInitializer()
	{
		ClientManager.Destroy();
		Application.LoadLevel("Initialize");
	}

	public void OnDestroy()
	{
		// Also runs when Awake destroys an older handler's object: both connections are closed and
		// the managers reinitialized.
		if (HUDMsgManager.Instance != null)
		    DestroyImmediate(HUDMsgManager.Instance.gameObject);
		GsServer.Instance.Close();
		RoomServer.Instance.Close();
		ClientManager.Initialize();
        BattleManager.Initialize();
        NoticeManager.Initialize();
        SocietyManager.Initialize();
        TalkManager.Initialize();
        ViewManager.Initialize();
        ActivityManager.Initialize();
        DepotManager.Initialize();
        FightManager.Initialize();
        RechargeManager.Initialize();
        AssetLoader.Clean();
        LimitData.Initialize();
        MatchManager.Initialize();
	}

    private static void OnGsLogin(int code)
    {
        ClientManager.Initialize();
        BattleManager.Initialize();
        NoticeManager.Initialize();
        SocietyManager.Initialize();
        TalkManager.Initialize();
        ViewManager.Initialize();
        ActivityManager.Initialize();
        DepotManager.Initialize();
        FightManager.Initialize();
        RechargeManager.Initialize();
        LimitData.Initialize();
        MailManager.Initialize();
        MatchManager.Initialize();
		// Code 0 loads GameLoading with MainUI as the level to sync to and pauses ThreadSyncher;
		// any other code goes to character creation.
		if (code == 0) {
			GlobalLevel.SyncLevel = "MainUI";
			ThreadSyncher.Pause = true;
            LevelLoader.Instance.LoadLevel("GameLoading");
		} else {
			LevelLoader.Instance.LoadLevel("CreateCharacter");
		}
		UserManager.justLogined = true;
    }

	public static void ShareImage(string content, string url)
	{
		GWPlugin.ShareImage(content, url);
	}
}
