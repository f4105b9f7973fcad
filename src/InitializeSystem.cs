/*
 * Drives the client's startup as a chain of coroutines. Start loads the text table and builds the
 * login UI, then ForceUpdate checks for an app update, UpdateResources runs the resource updater,
 * and FetchServers fetches the server list while common resources and game data load in parallel.
 * Each stage starts the next only on success and otherwise reports the failure through loginUI,
 * which must exist before ForceUpdate runs. Flags such as forceUpdateResult, fetchServerResult and
 * commonResLoaded pass results between the coroutines, and a chosen server is applied only once
 * commonResLoaded is true.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System;
using Vector2 = UnityEngine.Vector2;
using System.Text;
using com.syvanex.data;
using Object = UnityEngine.Object;
using System.Threading;
using MiniJSON;

public class InitializeSystem : MonoBehaviour
{
    public enum Status {
        //无——初始状态
        Initial = 0,
        //读取本地配置
        LoadLocalConfig = 1,
        //更新
        Update = 2,
        //公共资源加载
        LoadCommonResource = 3,
        //游戏资源加载
        LoadGameData = 4,
        FetchServerList = 5,
    }

    private DummySerial dummySerial;
    public Action<bool> forceUpdateFinished;
    public Action<bool> initializeFinished;
    /// <summary>
    /// Group suggested by the region lookup; -1 means not yet known, and FetchServers uses that to
    /// wait one extra second.
    /// </summary>
    internal int hintServerGroup = -1;

    /// <summary>
    /// 服务器检索列表
    /// </summary>
    [HideInInspector]
    public ServerData[][] servers;
    private string updateServer;
    /// <summary>
    /// Set only when no previous server is saved, so a positive value means the region lookup was
    /// started.
    /// </summary>
    private float startTime = -1;

    /// <summary>
    /// UI节点
    /// </summary>
    public GameObject uiAnchor;
    /// <summary>
    /// Stays false unless the version check reports success; ForceUpdate treats false as a failed
    /// update.
    /// </summary>
    private bool forceUpdateResult;
    /// <summary>
    /// True when the list was downloaded, or when the download failed but the cached copy parsed
    /// into servers.
    /// </summary>
    private bool fetchServerResult;
    private LoginUI loginUI;
    private AssetLoader assetLoader;
    private Updater updater;

    /// <summary>
    /// These two flags make LoadCommons start at most once even if FetchServers runs again.
    /// </summary>
    private bool commonResLoading;
    private bool commonResLoaded;


    public void Awake()
    {
        // Height over width, e.g. 1536 / 2048 = 0.75 counts as a pad, while 1080 / 1920 = 0.5625
        // does not.
        float screenRatio = (float)Screen.height / (float)Screen.width;
        if (screenRatio > 0.7f) {
            GlobalConfigs.isPad = true;
        }
        assetLoader = GetComponent<AssetLoader>();
    }

    private IEnumerator LoadGameData()
    {
        AssetLoader loader = gameObject.GetComponent<AssetLoader>();
        yield return loader.Load("Configs", true);
        TextAsset assetData = AssetLoader.getResource<TextAsset>("Configs");
        MemoryStream assetStream = new MemoryStream(assetData.bytes);
        // Deserializing and building the game tables runs on a worker thread so frames keep
        // rendering; the thread disposes the stream itself.
        Thread dataLoader = new Thread(() =>
        {
            BinaryFormatter fmt = new BinaryFormatter();
            var configs = (Dictionary<Type, object>)(fmt.Deserialize(assetStream));
            assetStream.Dispose();
            Config.initGameData(configs);
            GameData.InitInstance();
        });
        dataLoader.Start();
        while (dataLoader.IsAlive) yield return 0;
        dataLoader.Join();
        CsRoleMgr.InitInstance();
    }


    /// <summary>
    /// Turns the newline-separated list into servers[group][index] across five groups. A non-empty
    /// argument is cached in PlayerPrefs as Base64 of its UTF-8 bytes; null or empty falls back to
    /// that cache, and if both are empty servers is left unchanged.
    /// </summary>
    private void ParseServer(string serverConfigs) {
        if (string.IsNullOrEmpty(serverConfigs)) {
            serverConfigs = PlayerPrefs.GetString("serverList");
            if (!string.IsNullOrEmpty(serverConfigs)) {
                byte[] buf = System.Convert.FromBase64String(serverConfigs);
                serverConfigs = Encoding.UTF8.GetString(buf);
            }
        } else {
            byte[] buf = Encoding.UTF8.GetBytes(serverConfigs);
            string buf2 = System.Convert.ToBase64String(buf);
            PlayerPrefs.SetString("serverList", buf2);
            PlayerPrefs.Save();
        }
        if (string.IsNullOrEmpty(serverConfigs)) {
            return;
        }
        try {
            var loginedServers = LocalDB.instance.Get<string, List<string>>("loginedServers");
            string[] lines = serverConfigs.Split('\n');
            List<ServerData>[] lists = new List<ServerData>[5] {
                new List<ServerData>(), new List<ServerData>(),
                new List<ServerData>(), new List<ServerData>(),
                new List<ServerData>()
            };
            foreach (string line in lines) {
                // Fields are port+address+name+identifier+status+group, with an optional seventh
                // info field; e.g. 9001+a+b+c+1+2 becomes a server in group 2. Lines with fewer
                // than six fields or with numbers that do not parse are skipped.
                string[] infos = line.Split('+');
                if (infos.Length < 6) {
                    continue;
                }
                short port;
                // Port is parsed as a short, so a value above 32767 fails and the line is skipped.
                if (!short.TryParse(infos[0], out port)) {
                    continue;
                }
                int status;
                if (!int.TryParse(infos[4], out status)) {
                    continue;
                }
                int group;
                if (!int.TryParse(infos[5], out group)) {
                    continue;
                }
                // hasRole is true when the name field appears in the locally stored loginedServers
                // list.
                var info = new ServerData {
                    port = port,
                    serverAddr = infos[1],
                    serverName = infos[2],
                    serverIdentifier = infos[3],
                    status = status,
                    group = group,
                    hasRole = (loginedServers != null && loginedServers.Contains(infos[2]))
                };
                if (infos.Length == 7) {
                    info.info = infos[6];
                } else {
                    // Without an info field, a server with status 0 gets text entry 2000 from
                    // TextPool as its info.
                    if (info.status == 0) {
                        info.info = TextPool.Get(2000);
                    }
                }
                // A group outside 0 to 4 throws here, and the catch then sets servers to null,
                // discarding every line already parsed.
                lists[group].Add(info);
            }
            servers = new ServerData[5][];
            for (int i = 0; i < 5; ++i) {
                servers[i] = lists[i].ToArray();
            }
        } catch(Exception) {
            servers = null;
        }
    }

    private void ForceUpdateFinished(bool ret)
    {
        forceUpdateResult = ret;
        if (forceUpdateFinished != null)
        {
            forceUpdateFinished(ret);
        }
    }

    /// <summary>
    /// Expects version;downloadSite;patchSite. The ticks query makes each request URL differ.
    /// </summary>
    private IEnumerator TryForceUpdate(string forceUpdateSite)
    {
        var versionInfoLoader = new WWW(forceUpdateSite + "?" + System.DateTime.Now.Ticks);
        yield return versionInfoLoader;
        // On a download error forceUpdateResult keeps its value, which is false at startup, so
        // ForceUpdate reports a failure.
        if (versionInfoLoader.error != null)
        {
            versionInfoLoader.Dispose();
            yield break;
        }
        var encoding = System.Text.Encoding.GetEncoding("utf-8");
        var content = encoding.GetString(versionInfoLoader.bytes);
        versionInfoLoader.Dispose();
        var versionInfo = content.Split(';');
        // A first field of -1 shows the second field as the all-down message, and this coroutine
        // then waits forever, so ForceUpdate never continues.
        if (versionInfo[0].Equals("-1")) {
            AllServerDown(versionInfo[1]);
            while (true) yield return new WaitForSeconds(1);
        }
        // Fewer than three fields counts as success but, unlike the path below, does not invoke
        // forceUpdateFinished.
        if (versionInfo.Length < 3)
        {
            //服务没有发布
            forceUpdateResult = true;
            yield break;
        }
        int version;
        if (!int.TryParse(versionInfo[0], out version))
        {
            yield break;
        }
        ThirdPartyDelegate.Instance.version = version;
        var downloadSite = versionInfo[1];
        var patchSite = versionInfo[2];
        var updaterManager = new AndroidJavaClass("com.welrador.updater.UpdateManager");
        var isUpdating = updaterManager.CallStatic<bool>("tryCheckUpdate", version, downloadSite, patchSite);
        // A false answer from the Android side means no update is needed, and the startup flow
        // continues.
        if (!isUpdating)
        {
            ForceUpdateFinished(true);
            yield break;
        }
        //wait for finish
        SdkHandler.Instance.isUpdating = true;
        while (SdkHandler.Instance.isUpdating) yield return new WaitForSeconds(0.3f);
        // The wait ends when SdkHandler.Instance.isUpdating turns false. The result is always
        // false then, so ForceUpdate stops the chain.
        forceUpdateResult = false;
    }

    /// <summary>
    /// Deletes every file under dir recursively except a top-level file named expFile.
    /// Subdirectories get null, so nothing inside them is spared, and the directories themselves
    /// are kept.
    /// </summary>
    void DeleteDir(DirectoryInfo dir, string expFile = null)
    {
        FileInfo[] files = dir.GetFiles();
        foreach (FileInfo file in files) {
            if (!file.Name.Equals(expFile)) {
                file.Delete();
            }
        }
        DirectoryInfo[] dirs = dir.GetDirectories();
        foreach (DirectoryInfo child in dirs) {
            DeleteDir(child, null);
        }
    }

    public IEnumerator Start()
    {
        // Set before any BinaryFormatter use so Mono's formatter uses its reflection-based
        // serializer.
        Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
		try {
			// Removes .apk files from the download folder, ignoring errors both per file and for
			// the whole folder.
			string[] files = Directory.GetFiles("/mnt/sdcard/Download", "*.apk");
			foreach (string file in files) {
				try {
					File.Delete(file);
				} catch (Exception) {}
			}
		} catch (Exception) {}
        AssetLoader loader = gameObject.GetComponent<AssetLoader>();
        // The text table is loaded synchronously and must be in TextPool before ParseServer or the
        // UI call TextPool.Get.
        loader.CreateFromFile("Text", true);
        TextAsset textAssets = AssetLoader.getResource<TextAsset>("Text");
        using(MemoryStream assetStream = new MemoryStream(textAssets.bytes)) {
            BinaryFormatter formater = new BinaryFormatter();
            var textMgr = (com.syvanex.data.TextMgr)formater.Deserialize(assetStream);
            TextPool.Load(textMgr);
        }
        var lastServer = PlayerPrefs.GetString("currentServer");
        // The region lookup starts only when no server is remembered, and it runs alongside the
        // rest of startup.
        if (string.IsNullOrEmpty(lastServer)) {
            startTime = Time.time;
            StartCoroutine(FetchHintServer());
        }
        try {
            DirectoryInfo dir = new DirectoryInfo(AssetLoader.persistentDataPath);
            // The v15 marker makes this wipe run once: persistent data except data.sqlite is
            // deleted, then the marker is created.
            if (dir.Exists && !File.Exists(AssetLoader.persistentDataPath + "/v15")) {
                DeleteDir(dir, "data.sqlite");
                File.Create(AssetLoader.persistentDataPath + "/v15");
            }
        } catch (Exception) {
        }
        // Pads, detected in Awake, run at 60 fps and other devices at 40.
        Application.targetFrameRate = GlobalConfigs.isPad ? 60 : 40;
        GWPlugin.InitShare(GlobalConfigs.isInReview);
        GWPlugin.IgnoreBrokenPipe();
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
        com.syvanex.gclient.CodecManager.Init();
        updater = Updater.Instance;
        updateServer = ThirdPartyDelegate.Instance.ResourceSite;
        yield return 0;
        GlobalConfigs.Init();
        // The UI must be built first because ForceUpdate and every later stage report through
        // loginUI.
        yield return StartCoroutine(WaitForInitUI());
        yield return StartCoroutine(ForceUpdate());
    }

    private IEnumerator FetchHintServer()
    {
        // The IPINFO_SITE environment variable, when set, replaces the default lookup host.
        WWW www = new WWW((Environment.GetEnvironmentVariable("IPINFO_SITE") ?? "http://ip.taobao.com") + "/service/getIpInfo.php?ip=myip");
        yield return www;
        if (www.error != null) {
            yield break;
        }
        var infos = Json.Deserialize(www.text) as Dictionary<string, object>;
        if (infos == null) {
            yield break;
        }
        object dataObj;
        if (!infos.TryGetValue("data", out dataObj)) {
            yield break;
        }
        var datas = dataObj as Dictionary<string, object>;
        object regionObj;
        if (datas == null || !datas.TryGetValue("region_id", out regionObj)) {
            yield break;
        }
        // The first character of region_id picks the group, and for '4' the second character
        // refines it, e.g. "21" gives 2 and "42" gives 3.
        string regionStr = (string)regionObj;
        if (regionStr.Length < 2) {
            yield break;
        }
        switch (regionStr[0]) {
        case '3': // 东北
            hintServerGroup = 0;
            break;
        case '1': // 华北
        case '6': // 华中
            hintServerGroup = 1;
            break;
        case '2': // 东南
            hintServerGroup = 2;
            break;
        case '5': // 西北
        case '7': // 西南
            hintServerGroup = 3;
            break;
        case '4': // 港澳台海
            switch (regionStr[1]) {
            case '1': // 台湾
                hintServerGroup = 1;
                break;
            case '2': // 香港、澳门
                hintServerGroup = 3;
                break;
            default:
                hintServerGroup = 4;
                break;
            }
            break;
        default: // 中国、国外、内网
            // Codes not matched above pick group 0 or 1, each with about even odds.
            hintServerGroup = UnityEngine.Random.value > 0.5 ? 0 : 1;
            break;
        }
    }

    private void AllServerDown(string content)
    {
        loginUI.OnAllServerDown(content);
    }

    private IEnumerator WaitForInitUI()
    {
        Handheld.SetActivityIndicatorStyle(AndroidActivityIndicatorStyle.Large);
        Handheld.StartActivityIndicator();
        yield return StartCoroutine(assetLoader.PreLoad("font"));
        // The font bundle is kept so the UIFont references set next stay usable, while InitUI is
        // released once its instance sits under uiAnchor.
        assetLoader.KeepResource("font");
        UIFont.myh = AssetLoader.getResource<GameObject>("MYH").GetComponent<UIFont>();
        UIFont.myh18 = AssetLoader.getResource<GameObject>("MYH18").GetComponent<UIFont>();
        yield return assetLoader.Load("InitUI", true);
        GameObject loginUIPrefab = AssetLoader.getResource<GameObject>("InitUI");
        GameObject loginUIGo = NGUITools.AddChild(uiAnchor, loginUIPrefab);
        loginUI = loginUIGo.GetComponent<LoginUI>();
        loginUI.Init(this);
        assetLoader.Release("InitUI");
        Handheld.StopActivityIndicator();
    }

    private IEnumerator FetchServerList()
    {
        // On a download error the cached list is parsed, and fetchServerResult is set only if that
        // produced servers.
        WWW serverListLoader = new WWW(updateServer + "/serverlist?time=" + System.DateTime.Now.Ticks);
        yield return serverListLoader;
        if (serverListLoader.error != null)
        {
            serverListLoader.Dispose();
            ParseServer(null);
            if (servers != null) {
                fetchServerResult = true;
            }
            yield break;
        }
        var encoding = System.Text.Encoding.GetEncoding("utf-8");
        var serverConfigs = encoding.GetString(serverListLoader.bytes);
        serverListLoader.Dispose();
        ParseServer(serverConfigs);
        fetchServerResult = true;
    }

    public IEnumerator ForceUpdate()
    {
        var forceUrl = ThirdPartyDelegate.Instance.ForceUpdateUrl;
        if (!string.IsNullOrEmpty(forceUrl))
        {
            loginUI.EnterForceUpdate();
            yield return StartCoroutine(TryForceUpdate(forceUrl));
        }
        // On failure the chain ends here after loginUI is told and an analytics event is logged.
        if (!forceUpdateResult)
        {
            loginUI.OnForceUpdateFailed();
            TalkingDataGA.OnEvent("ForceUpdateFail", "true");
            yield break;
        }
        StartCoroutine(UpdateResources());
    }

    public IEnumerator UpdateResources()
    {
        updater.infoServer = updateServer;
        loginUI.EnterResourceUpdate(updater);
        yield return StartCoroutine(updater.StartUpdate());
        // Any status other than Updater.SUCCESS stops the chain, and the UI shows that status.
        if (updater.updateStatus != Updater.SUCCESS)
        {
            TalkingDataGA.OnEvent("ResourceUpdateFail", "true");
            loginUI.OnResourceUpdateFailed(updater.updateStatus);
            yield break;
        }
        // When a restart is required, the message appears on the all-servers-down screen and no
        // server list is fetched.
        if (updater.forceRestart) {
            loginUI.OnAllServerDown("新的版本需要重启客户端方能生效，请退出后重新启动客户端");
        } else {
            StartCoroutine(FetchServers());
        }
    }

    public IEnumerator FetchServers()
    {
        // Common resources and game data load while the list downloads, so they may be ready by
        // the time a server is picked.
        if (!commonResLoaded && !commonResLoading) {
            commonResLoading = true;
            StartCoroutine(LoadCommons());
        }
        loginUI.EnterFetchServerList();
        yield return StartCoroutine(FetchServerList());
        // If fetching failed, the cache is parsed again. The failure screen appears only when that
        // also yields nothing; otherwise the cached list is used and the failure is logged.
        if (!fetchServerResult) {
            ParseServer(null);
            if (servers == null) {
                loginUI.OnFetchServerListFailed();
                yield break;
            }
            TalkingDataGA.OnEvent("ServerListFail", "true");
        }
        // Gives the region lookup one more second when it was started but has not produced a group
        // yet.
        if (startTime > 0 && hintServerGroup < 0) {
            yield return new WaitForSeconds(1);
        }
        loginUI.OnServerList(servers);
    }

    private IEnumerator LoadCommons()
    {
        yield return StartCoroutine(assetLoader.PreLoad("common"));
        assetLoader.KeepResource("common");
        yield return StartCoroutine(LoadGameData());
        // The flags flip only after both loads finish, so waiting code never sees partial game
        // data.
        commonResLoaded = true;
        commonResLoading = false;
    }

    private IEnumerator _OnServerEntrySelected(int group, int serverIdx)
    {
        loginUI.EnterResourceLoad();
        while (!commonResLoaded) yield return 0;
        // group and serverIdx must index into servers as built by ParseServer.
        ServerData server = servers[group][serverIdx];
        GsServer.Instance.SetHost(server.serverAddr, server.port);
        GsServer.Instance.serverName = server.serverName;
        ThirdPartyDelegate.Instance.DoLogin();
    }

    public void OnServerEntrySelected(int group, int serverIdx)
    {
        // Runs the selection as a coroutine so it can wait for common resources.
        StartCoroutine(_OnServerEntrySelected(group, serverIdx));
    }

    public void Quit(GameObject sender)
    {
        Debug.Log("Quit");
        Application.Quit();
    }
}
