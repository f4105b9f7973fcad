using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Opens dialogs by name over the current window, the last opened on top (currentDialog), with
/// the UIDimmer shown while any is open. A dialog's view is the bundle "UI/Dialogs/name" (see
/// AssetLoader), made once and kept until Release. queueDialog opens a dialog when none is open
/// and otherwise queues its name; when the last dialog closes, the next queued one opens, unless
/// AutoQueuePop is off. A dialog is told OnShowDialog each time it opens.
/// </summary>
public static class DialogMgr
{
	public const string Path = "UI/Dialogs/";

	private static readonly Dictionary<string, Dialog> dialogs = new Dictionary<string, Dialog>();
	private static readonly List<Dialog> shown = new List<Dialog>();
	private static readonly LinkedList<string> queue = new LinkedList<string>();
	private static bool hiding;
	private static bool autoQueuePop = true;

	public static Dialog currentDialog
	{
		get { return shown.Count > 0 ? shown[shown.Count - 1] : null; }
	}

	/// <summary>No dialog is open or queued.</summary>
	public static bool IsEmpty
	{
		get { return shown.Count == 0 && queue.Count == 0; }
	}

	/// <summary>
	/// Off, closing the last dialog leaves the queue waiting; turned on again, the queue goes on.
	/// </summary>
	public static bool AutoQueuePop
	{
		get { return autoQueuePop; }
		set
		{
			autoQueuePop = value;
			if (value && shown.Count == 0)
				PopQueue();
		}
	}

	/// <summary>
	/// The dialog of that name, made (closed) when needed; null when its view is missing.
	/// </summary>
	public static Dialog Get(string name)
	{
		Dialog dialog;
		if (dialogs.TryGetValue(name, out dialog) && dialog != null)
			return dialog;
		GameObject go = WindowMgr.CreateScreen(Path, name);
		if (go == null)
			return null;
		dialog = go.GetComponent<Dialog>();
		dialogs[name] = dialog;
		return dialog;
	}

	public static Dialog Load(string name)
	{
		Dialog dialog = Get(name);
		if (dialog != null)
			Show(dialog);
		return dialog;
	}

	private static void Show(Dialog dialog)
	{
		shown.Remove(dialog);
		shown.Add(dialog);
		if (UIDimmer.instance != null)
			UIDimmer.instance.Show(true);
		dialog.gameObject.SetActive(true);
		dialog.SendMessage("OnShowDialog", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Opens the dialog now when no dialog is open, else queues it. unique leaves out a dialog
	/// already open or queued. Gives the dialog either way, for its data.
	/// </summary>
	public static Dialog queueDialog(string name, bool unique = true)
	{
		Dialog dialog = Get(name);
		if (dialog == null)
			return null;
		if (unique && (shown.Contains(dialog) || queue.Contains(name)))
			return dialog;
		if (!hiding && shown.Count == 0 && autoQueuePop)
			Show(dialog);
		else
			queue.AddLast(name);
		return dialog;
	}

	private static void PopQueue()
	{
		while (queue.Count > 0)
		{
			string name = queue.First.Value;
			queue.RemoveFirst();
			Dialog dialog = Get(name);
			if (dialog != null)
			{
				Show(dialog);
				return;
			}
		}
	}

	/// <summary>
	/// Closes dialog; popNext opens the next queued one when it was the last open.
	/// </summary>
	public static void Hide(Dialog dialog, bool popNext = true)
	{
		if (dialog == null)
			return;
		shown.Remove(dialog);
		hiding = true;
		dialog.gameObject.SetActive(false);
		hiding = false;
		if (shown.Count == 0)
		{
			if (UIDimmer.instance != null)
				UIDimmer.instance.Hide();
			if (popNext && autoQueuePop)
				PopQueue();
		}
	}

	public static void Hide(string name)
	{
		Dialog dialog;
		if (dialogs.TryGetValue(name, out dialog) && shown.Contains(dialog))
			Hide(dialog);
	}

	/// <summary>
	/// Closes dialog and drops the queue.
	/// </summary>
	public static void HideAndClear(Dialog dialog)
	{
		Hide(dialog, false);
		queue.Clear();
	}

	public static void ClearQueue()
	{
		queue.Clear();
	}

	/// <summary>
	/// Destroys every dialog and drops the queue, before a scene change.
	/// </summary>
	public static void Release()
	{
		shown.Clear();
		// Closed first, under hiding, so what closing dialogs queue again is dropped below.
		hiding = true;
		foreach (Dialog dialog in dialogs.Values)
		{
			if (dialog != null)
			{
				dialog.gameObject.SetActive(false);
				Object.Destroy(dialog.gameObject);
			}
		}
		hiding = false;
		queue.Clear();
		dialogs.Clear();
		if (UIDimmer.instance != null && UIDimmer.instance.isShowed)
			UIDimmer.instance.Hide();
	}
}
