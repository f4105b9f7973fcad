using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens modals by name, the last opened on top (currentDialog), with the ModalDimmer shown while
/// any is open. A modal's view is the bundle "UI/Modals/name" (see AssetLoader), made once and
/// kept until Release.
/// </summary>
public static class ModalMgr
{
	public const string Path = "UI/Modals/";

	private static readonly Dictionary<string, BaseModal> modals = new Dictionary<string, BaseModal>();
	private static readonly List<BaseModal> shown = new List<BaseModal>();

	public static BaseModal currentDialog
	{
		get { return shown.Count > 0 ? shown[shown.Count - 1] : null; }
	}

	public static bool IsEmpty
	{
		get { return shown.Count == 0; }
	}

	/// <summary>
	/// Opens the modal of that name on top; null when its view is missing.
	/// </summary>
	public static BaseModal Load(string name)
	{
		BaseModal modal;
		if (!modals.TryGetValue(name, out modal) || modal == null)
		{
			GameObject go = WindowMgr.CreateScreen(Path, name);
			if (go == null)
				return null;
			modal = go.GetComponent<BaseModal>();
			modals[name] = modal;
		}
		shown.Remove(modal);
		shown.Add(modal);
		if (ModalDimmer.instance != null)
			ModalDimmer.instance.Show(true);
		modal.gameObject.SetActive(true);
		return modal;
	}

	public static void Hide(BaseModal modal)
	{
		if (modal == null)
			return;
		shown.Remove(modal);
		modal.gameObject.SetActive(false);
		if (shown.Count == 0 && ModalDimmer.instance != null)
			ModalDimmer.instance.Hide();
	}

	/// <summary>
	/// Closes the modal of that name; false when it was not open.
	/// </summary>
	public static bool Hide(string name)
	{
		BaseModal modal;
		if (modals.TryGetValue(name, out modal) && shown.Contains(modal))
		{
			Hide(modal);
			return true;
		}
		return false;
	}

	public static void HideAll()
	{
		while (shown.Count > 0)
			Hide(shown[shown.Count - 1]);
	}

	/// <summary>
	/// Destroys every modal, before a scene change.
	/// </summary>
	public static void Release()
	{
		shown.Clear();
		foreach (BaseModal modal in modals.Values)
		{
			if (modal != null)
				Object.Destroy(modal.gameObject);
		}
		modals.Clear();
		if (ModalDimmer.instance != null && ModalDimmer.instance.isShowed)
			ModalDimmer.instance.Hide();
	}
}
