using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using com.syvanex.data;

/// <summary>
/// Loads the game's asset bundles and keeps what they hold by path, for every loader at once
/// (getResource is static); each loader remembers what it loaded and Release drops those.
///
/// Where things are: the bundle "a/b" is the file a/b.unity3d, taken from persistentDataPath when
/// an update put it there, else from Application.streamingAssetsPath (as LevelLoader does for
/// levels). Load and CreateFromFile keep the bundle under its path; its asset is the one named
/// after the path's last part ("UI/Images/Icon/x" holds "x"). PreLoad keeps every asset of a
/// bundle under the asset's own name ("font" holds "MYH" and "MYH18").
/// Screens are bundles too, like the start's "InitUI": a window, dialog, modal or form opened by
/// name is the bundle "UI/Windows/name", "UI/Dialogs/name", "UI/Modals/name" or "UI/Forms/name",
/// whose asset "name" is its prefab. With the engine stand-in a bundle is the directory
/// Assets/a/b/ and its asset x the view Assets/a/b/x.json: MailBoxWindow is
/// Assets/UI/Windows/MailBoxWindow/MailBoxWindow.json.
/// Models: roles "model/tps/tp" and "model/fpsrole/tp"; guns "model/gun/tps/name" and
/// "model/gun/fps/gender/name"; a gun's texture set "model/gun/mat/name_tex".
/// </summary>
public class AssetLoader : MonoBehaviour
{
	private static readonly Dictionary<string, BundleItem> items = new Dictionary<string, BundleItem>();
	private static readonly HashSet<string> kept = new HashSet<string>();

	/// <summary>Paths this loader loaded; PreLoad groups also list the names of their assets.</summary>
	private readonly List<string> owned = new List<string>();
	/// <summary>Paths whose loading runs on this loader's coroutines.</summary>
	private readonly List<string> loading = new List<string>();

	public static string persistentDataPath
	{
		get { return Application.persistentDataPath; }
	}

	private static string BundleFile(string path)
	{
		string file = persistentDataPath + "/" + path + ".unity3d";
		if (File.Exists(file))
			return file;
		return Application.streamingAssetsPath + "/" + path + ".unity3d";
	}

	private static string BundleUrl(string path)
	{
		string file = persistentDataPath + "/" + path + ".unity3d";
		if (File.Exists(file))
			return "file://" + file.Replace('\\', '/');
		return Application.streamingAssetsPath + "/" + path + ".unity3d";
	}

	private static string LastName(string path)
	{
		int slash = path.LastIndexOf('/');
		return slash < 0 ? path : path.Substring(slash + 1);
	}

	private void Own(string path)
	{
		if (!owned.Contains(path))
			owned.Add(path);
	}

	/// <summary>
	/// Loads the bundle at path. keep holds it past Release(), until Release(path) or Clean.
	/// </summary>
	public Coroutine Load(string path, bool keep = false)
	{
		return StartCoroutine(LoadTask(path, keep, null, null));
	}

	/// <summary>
	/// Loads the bundle at path and hands it to loaded, or its path to failed when it is missing.
	/// </summary>
	public Coroutine Load(string path, Action<BundleItem> loaded, Action<string> failed = null)
	{
		return StartCoroutine(LoadTask(path, false, loaded, failed));
	}

	private IEnumerator LoadTask(string path, bool keep, Action<BundleItem> loaded, Action<string> failed)
	{
		BundleItem item;
		if (!items.TryGetValue(path, out item))
		{
			item = new BundleItem(path, LastName(path));
			items[path] = item;
			loading.Add(path);
			WWW www = new WWW(BundleUrl(path));
			yield return www;
			if (www.error == null)
				item.bundle = www.assetBundle;
			www.Dispose();
			item.loading = false;
			loading.Remove(path);
		}
		else
		{
			while (item.loading)
				yield return null;
		}
		Own(path);
		if (keep)
			KeepResource(path);
		if (item.bundle == null && item.asset == null)
		{
			// A failed load is forgotten, so a later call tries again.
			if (items.ContainsKey(path) && items[path] == item)
				items.Remove(path);
			if (failed != null)
				failed(path);
		}
		else if (loaded != null)
		{
			loaded(item);
		}
	}

	/// <summary>
	/// A loader hidden stops its coroutines: what it was still loading is forgotten (its waiters get
	/// nothing), so that a later call loads it again.
	/// </summary>
	void OnDisable()
	{
		foreach (string path in loading)
		{
			BundleItem item;
			if (items.TryGetValue(path, out item) && item.loading)
			{
				item.loading = false;
				items.Remove(path);
			}
		}
		loading.Clear();
	}

	/// <summary>
	/// Loads the bundle at path at once, from the file.
	/// </summary>
	public void CreateFromFile(string path, bool keep = false)
	{
		if (!items.ContainsKey(path))
		{
			AssetBundle bundle = AssetBundle.CreateFromFile(BundleFile(path));
			if (bundle == null)
				return;
			BundleItem item = new BundleItem(path, LastName(path));
			item.bundle = bundle;
			item.loading = false;
			items[path] = item;
		}
		Own(path);
		if (keep)
			KeepResource(path);
	}

	/// <summary>
	/// Loads the bundle named name and keeps each of its assets under the asset's own name.
	/// </summary>
	public IEnumerator PreLoad(string name)
	{
		WWW www = new WWW(BundleUrl(name));
		yield return www;
		if (www.error != null)
		{
			www.Dispose();
			yield break;
		}
		AssetBundle bundle = www.assetBundle;
		www.Dispose();
		if (bundle == null)
			yield break;
		BundleItem group = new BundleItem(name, null);
		group.bundle = bundle;
		group.loading = false;
		group.members = new List<string>();
		foreach (UnityEngine.Object asset in bundle.LoadAll())
		{
			BundleItem item = new BundleItem(asset.name, asset.name);
			item.asset = asset;
			item.loading = false;
			items[asset.name] = item;
			group.members.Add(asset.name);
		}
		items[name] = group;
		Own(name);
	}

	/// <summary>
	/// Holds path (and, for a PreLoad group, its assets) past Release().
	/// </summary>
	public void KeepResource(string path)
	{
		kept.Add(path);
	}

	/// <summary>
	/// Takes a kept path over: this loader's Release() drops it again.
	/// </summary>
	public void ManageResource(string path)
	{
		kept.Remove(path);
		if (items.ContainsKey(path))
			Own(path);
	}

	/// <summary>
	/// Drops everything this loader loaded but what is kept.
	/// </summary>
	public void Release()
	{
		foreach (string path in owned.ToArray())
		{
			if (!kept.Contains(path))
				Release(path);
		}
	}

	/// <summary>
	/// Drops path (a PreLoad group with its assets), kept or not.
	/// </summary>
	public void Release(string path)
	{
		owned.Remove(path);
		kept.Remove(path);
		BundleItem item;
		if (items.TryGetValue(path, out item))
		{
			items.Remove(path);
			if (item.members != null)
			{
				foreach (string member in item.members)
					items.Remove(member);
			}
			if (item.bundle != null)
				item.bundle.Unload(false);
		}
	}

	/// <summary>
	/// Drops every bundle of every loader.
	/// </summary>
	public static void Clean()
	{
		foreach (BundleItem item in items.Values)
		{
			if (item.bundle != null)
				item.bundle.Unload(false);
		}
		items.Clear();
		kept.Clear();
	}

	/// <summary>
	/// The asset kept under path, as T; null when nothing of that type is loaded there.
	/// </summary>
	public static T getResource<T>(string path) where T : UnityEngine.Object
	{
		BundleItem item;
		if (path != null && items.TryGetValue(path, out item))
			return item.getResource<T>();
		return null;
	}

	/// <summary>
	/// Loads a sound at once; null when it is missing.
	/// </summary>
	public AudioClip LoadAudioClip(string path)
	{
		CreateFromFile(path);
		return getResource<AudioClip>(path);
	}

	#region roles

	private static string RolePath(bool fps, Role role)
	{
		return (fps ? "model/fpsrole/" : "model/tps/") + role.tp;
	}

	public IEnumerator LoadRole(bool fps, Role role)
	{
		yield return Load(RolePath(fps, role));
	}

	public static GameObject getRoleResource(Role role, bool fps)
	{
		return getResource<GameObject>(RolePath(fps, role));
	}

	public void KeepRole(bool fps, Role role)
	{
		KeepResource(RolePath(fps, role));
	}

	public void ManageRole(bool fps, Role role)
	{
		ManageResource(RolePath(fps, role));
	}

	/// <summary>
	/// Drops both models of a role.
	/// </summary>
	public void Release(Role role)
	{
		Release(RolePath(false, role));
		Release(RolePath(true, role));
	}

	#endregion

	#region guns

	private static string TpsGunPath(string name)
	{
		return "model/gun/tps/" + name;
	}

	private static string FpsGunPath(string name, int gender)
	{
		return string.Format("model/gun/fps/{0}/{1}", gender, name);
	}

	/// <summary>
	/// Texture set 0 is the model's own: it has no holder.
	/// </summary>
	private static string MaterialPath(string name, int tex)
	{
		return string.Format("model/gun/mat/{0}_{1}", name, tex);
	}

	public IEnumerator LoadGunPrefab(string name, int tex)
	{
		yield return Load(TpsGunPath(name));
		if (tex > 0)
			yield return Load(MaterialPath(name, tex));
	}

	public IEnumerator LoadFpsPrefab(string name, int tex, int gender)
	{
		yield return Load(FpsGunPath(name, gender));
		if (tex > 0)
			yield return Load(MaterialPath(name, tex));
	}

	/// <summary>
	/// Drops a first-person gun; withMaterial drops its texture set too.
	/// </summary>
	public void ReleaseFpsPrefab(string name, int tex, int gender, bool withMaterial)
	{
		Release(FpsGunPath(name, gender));
		if (withMaterial && tex > 0)
			Release(MaterialPath(name, tex));
	}

	public static GameObject GetTpsGunPrefab(string name)
	{
		return getResource<GameObject>(TpsGunPath(name));
	}

	public static GameObject getFpsResource(string name, int gender)
	{
		return getResource<GameObject>(FpsGunPath(name, gender));
	}

	public static GunMaterialHolder GetTpsMaterialHolder(string name, int tex)
	{
		return GetMaterialHolder(name, tex);
	}

	public static GunMaterialHolder GetFpsMaterialHolder(string name, int tex)
	{
		return GetMaterialHolder(name, tex);
	}

	private static GunMaterialHolder GetMaterialHolder(string name, int tex)
	{
		if (tex <= 0)
			return null;
		GameObject holder = getResource<GameObject>(MaterialPath(name, tex));
		return holder != null ? holder.GetComponent<GunMaterialHolder>() : null;
	}

	#endregion
}

/// <summary>
/// One loaded bundle, or one asset of a preloaded bundle. Assets are taken from the bundle by
/// name and type when first asked for.
/// </summary>
public class BundleItem
{
	public readonly string path;
	public readonly string name;
	public AssetBundle bundle;
	public UnityEngine.Object asset;
	public bool loading = true;
	/// <summary>For a PreLoad group: the names its assets are kept under.</summary>
	public List<string> members;

	public BundleItem(string path, string name)
	{
		this.path = path;
		this.name = name;
	}

	public T getResource<T>() where T : UnityEngine.Object
	{
		T found = asset as T;
		if (found == null && bundle != null && name != null)
		{
			found = bundle.Load(name, typeof(T)) as T;
			if (found != null)
				asset = found;
		}
		return found;
	}
}
