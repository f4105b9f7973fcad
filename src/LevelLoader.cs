/*
 * Loads a scene in two stages: it first fetches the scene's asset bundle, from persistent data if
 * a copy is there and otherwise from streaming assets, then loads the level asynchronously.
 * progress reports both stages as one figure. One instance survives scene changes, and a newer
 * instance destroys the older one's object.
 */
using UnityEngine;
using System.IO;
using System.Collections;

public class LevelLoader : MonoBehaviour {
    private WWW loader;
    private AsyncOperation asyncOper;
    private static LevelLoader instance;
    public static LevelLoader Instance { get { return instance; } }
    private bool isLoading;

    public void Awake() 
    {
        // The newest instance wins, and the old GameObject is destroyed.
        if (instance != null)
            Destroy(instance.gameObject);
        instance = this;
        DontDestroyOnLoad(this.gameObject);
    }

    public float progress
    {
        get
        {
            // The first half comes from the download and the second from the level load: a
            // download at 0.6 gives 0.3, and once the download is done, a level load at 0.4 gives
            // 0.5 + 0.2 = 0.7.
            float leftover = 0.5f;
            if (loader != null)
                leftover = loader.progress / 2f;
            else
                leftover = 0.5f;

            if (asyncOper != null)
                leftover += asyncOper.progress / 2f;

            return leftover;
        }
    }

    public void LoadLevel(string name)
    {
        // Ignored while a bundle download is in flight; isLoading guards the coroutine path too.
        if (loader != null) return;
        StartCoroutine(LoadLevelByCoroutine(name));
    }

    public IEnumerator LoadLevelByCoroutine(string name)
    {
        if (isLoading)
            yield break;
        isLoading = true;

        var sdcardResPath = new FileInfo(AssetLoader.persistentDataPath + "/" + name + ".unity3d");
        string url = null;
        if (sdcardResPath.Exists)
        {
            url = "file://" + sdcardResPath.FullName.Replace('\\','/');
        }
        else
        {
            url = Application.streamingAssetsPath + "/" + name + ".unity3d";
        }

        loader = new WWW(url);

        yield return loader;

        WWW l = loader;
        AssetBundle al = null;
        // The bundle is held until the level has loaded, then unloaded with false, so objects
        // already loaded from it are kept.
        if (l.error == null)
            al = l.assetBundle;
        l.Dispose();
        loader = null;
        isLoading = false;

        asyncOper = Application.LoadLevelAsync(name);
        yield return asyncOper;
        asyncOper = null;
        if (al != null)
            al.Unload(false);
    }
}
