/*
 * Downloads and applies resource patches. StartUpdate reads the local version number, copying the
 * bundled file into persistent data on the first run, and fetches a list of "md5:version" lines
 * from infoServer. It finds the first entry newer than the local version, then downloads each
 * later entry's zip and extracts it on a background thread. After each extract it records that
 * version locally. Callbacks report start, progress, failure and finish, and updateStatus holds
 * the final result code.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System.Xml.Serialization;
using System.Threading;
using Ionic.Zip;

//版本信息类
[System.Serializable]
public class VersionInfo
{
	public string[] md5s;
	public string[] versions;
}


/// <summary>
/// 下载更新数据
/// </summary>
public class Updater : MonoBehaviour
{
    public static Updater Instance { get; private set; }

    public System.Action startUpdateResource;
    public System.Action failed;
    public System.Action finished;
    public System.Action<int, int, float> downloadProgress;
    public System.Action<int, int> extractProgress;

    /// <summary>
    /// Extra download attempts allowed per zip after an error; with 0, the first error fails the
    /// whole update.
    /// </summary>
    public int retryCount = 0;

    /// <summary>
    /// 版本文件的网络地址
    /// </summary>
    [HideInInspector]
    public string infoServer;

    [HideInInspector]
    public int localversion;

    [HideInInspector]
    public int updateStatus;

    /// <summary>
    /// 本次更新版本的包含代码改动
    /// </summary>
    [HideInInspector]
    public bool codeVersionChanged;

    public void Awake()
    {
        Instance = this;
        DontDestroyOnLoad(this);
    }

    private int lastExtractLen = 0;


    /// <summary>
    /// Set when any version downloaded in this run has an even id.
    /// </summary>
    public bool forceRestart = false;
    /// <summary>
    /// 开始下载更新
    /// </summary>
    public IEnumerator StartUpdate()
    {
        forceRestart = false;
        // Stays FAILED_NET on the early exits for network and format errors; only the ends of the
        // run change it.
        updateStatus = Updater.FAILED_NET;

        FileInfo versionInfoFile = new FileInfo(AssetLoader.persistentDataPath + "/" + "localVersion");
        if (!versionInfoFile.Exists) //第一次启动先创建一个本地初始化文件
        {
            // 拷贝本地初始化的文件
            string filePath = Application.streamingAssetsPath + "/" + "localVersion";
            var loader = new WWW(filePath);
            yield return loader;

            string internalVersion = loader.text;
            try
            {
                StreamWriter writer = versionInfoFile.CreateText();
                writer.Write(internalVersion);
                writer.Close();
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
                // If the bundled version file cannot be copied, the run reports SUCCESS and stops
                // without calling finished.
                updateStatus = SUCCESS;
                yield break;
            }
        }

        StreamReader versionstream = versionInfoFile.OpenText();
        // The file must hold a plain integer; int.Parse throws on anything else.
        localversion = int.Parse(versionstream.ReadToEnd());
        versionstream.Close();

        //读取versionInfo文件，资源服务器根目录下的
        string updateInfoUrl = infoServer + "/" + "versionInfo" + "?time=" + System.DateTime.Now.Ticks;
        BetterList<int> versionIds;
        BetterList<string> versionMd5s;
        // The Ticks query string makes every request URL different, so no cached copy of the list
        // is returned.
        using (WWW versionLoader = new WWW(updateInfoUrl))
        {
            yield return versionLoader;
            if (versionLoader.error != null)
            {
                if (failed != null)
                    failed();
                yield break;
            }

            versionIds = new BetterList<int>();
            versionMd5s = new BetterList<string>();

            using (StringReader streamReader = new StringReader(versionLoader.text))
            {
                string content = streamReader.ReadLine();
                // Reading stops at the first empty line. "abcd:12" gives md5 "abcd" and version
                // 12, a line without a colon calls failed, and a version that does not parse
                // becomes 0.
                while (!string.IsNullOrEmpty(content))
                {
                    var args = content.Split(':');
                    if (args.Length < 2)
                    {
                        if (failed != null)
                            failed();
                        yield break;
                    }
                    versionMd5s.Add(args[0]);
                    int version;
                    int.TryParse(args[1], out version);
                    versionIds.Add(version);
                    content = streamReader.ReadLine();
                }
            }

            versionLoader.Dispose();
        }

        int versionCount = versionIds.size;
        int curVersionIdx = 0;
        // Finds the first entry newer than the local version: with ids [10,11,12] and local 11 it
        // stops at index 2, so only 12 is fetched.
        while (curVersionIdx < versionCount)
        {
            if (versionIds[curVersionIdx] > localversion)
                break;
            ++curVersionIdx;
        }

        if (curVersionIdx == versionCount)
        {
            if (versionIds[versionCount - 1] == localversion)
            {
                updateStatus = Updater.SUCCESS; //版本向前不查
                if (finished != null)
                    finished();
                yield break;
            }
            else
            {
                // When no entry is newer and the last id differs from the local one, the run
                // restarts at index 1: ids [10,11,12] with local 15 fetch 11 and 12.
                curVersionIdx = 1;
            }
        }

        Caching.CleanCache();

        if (startUpdateResource != null)
            startUpdateResource();
        int curRetry = 0;
        
        int curIdx = curVersionIdx;
        while (curIdx < versionCount)
        {
            // Entries with an empty md5 are skipped and never written as the local version.
            if (string.IsNullOrEmpty(versionMd5s[curIdx]))
            {
                ++curIdx;
                continue;
            }

            if (versionIds[curIdx] % 2 == 0)
                forceRestart = true;

			using (WWW downloader = new WWW(infoServer + "/" + versionMd5s[curIdx] + ".zip"))
			{
				// Used for downloadProgress: with curVersionIdx 2 and versionCount 5, the zip at
				// curIdx 3 reports index 1 of count 2.
				int index = curIdx - curVersionIdx;
				int count = versionCount - curVersionIdx - 1;
				while (downloader.error == null && !downloader.isDone)
				{
					if (downloadProgress != null)
						downloadProgress(index, count, downloader.progress);
					yield return new WaitForFixedUpdate();
				}

				if (downloader.error != null)
				{
					// continue leaves curIdx unchanged, so the same zip is fetched again; curRetry
					// counts failures until an extract succeeds.
					if (++curRetry > retryCount)
					{
						if (failed != null)
							failed();
						downloader.Dispose();
						yield break;
					}
					continue;
				}

				if (extractProgress != null)
					extractProgress(0, 1);
				lastExtractLen = 0;

				bool extractFailed = false;

				byte[] bytes = downloader.bytes;
				string path = AssetLoader.persistentDataPath;
				// Only this thread advances curIdx and resets curRetry, after ExtractAll succeeds
				// and the version is written to localVersion. If it throws, curIdx stays put,
				// updateStatus becomes FAILED_EXTRACT, and neither failed nor finished is called.
				Thread extractThread = new Thread(() => 
				{
					try
					{
						MemoryStream src = new MemoryStream(bytes);
						using (ZipFile zip = ZipFile.Read(src))
						{
							zip.ExtractProgress += OnExtractProgress;
							zip.ExtractAll(path, ExtractExistingFileAction.OverwriteSilently);
							StreamWriter curVersionInfo = versionInfoFile.CreateText();
							curVersionInfo.Write(versionIds[curIdx]);
							curVersionInfo.Close();
							++curIdx;
							curRetry = 0;
						}
					}
					catch (System.Exception e)
					{
						Debug.LogException(e);
						extractFailed = true;
					}

				});
				extractThread.Start();
				// The coroutine polls every 0.2 s rather than blocking the frame while the extract
				// runs.
				while (extractThread.IsAlive)
				{
					yield return new WaitForSeconds(0.2f);
				}
				downloader.Dispose();

				if (extractFailed)
				{
					updateStatus = Updater.FAILED_EXTRACT;
					yield break;
				}
			}
        }

		updateStatus = Updater.SUCCESS; //版本向前不查
        if (finished != null)
            finished();
    }

    private void OnExtractProgress(object sender, ExtractProgressEventArgs e)
    {
        // Runs on the extraction thread; repeated counts are dropped, and the callback is handed
        // to ThreadSyncher.Enqueue instead of being called here.
        if (lastExtractLen >= e.EntriesExtracted)
            return;
        lastExtractLen = e.EntriesExtracted;
        if (extractProgress == null)
            return;
        ThreadSyncher.Enqueue(delegate
        {
            if (extractProgress != null)
                extractProgress(e.EntriesExtracted, e.EntriesTotal);
        });
    }

    public const int SUCCESS = 0;
    public const int FAILED_NET = 1;
    public const int FAILED_EXTRACT = 2;
}
