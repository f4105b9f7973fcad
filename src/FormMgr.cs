using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Opens forms by name, the last opened on top (Current). A form's view is the bundle
/// "UI/Forms/name" (see AssetLoader), made once. FormShow tells when a form opens (true) or
/// closes (false).
/// </summary>
public static class FormMgr
{
	public const string Path = "UI/Forms/";

	private static readonly Dictionary<string, FForm> forms = new Dictionary<string, FForm>();
	private static readonly List<FForm> shown = new List<FForm>();

	public static event Action<bool> FormShow;

	public static FForm Current
	{
		get { return shown.Count > 0 ? shown[shown.Count - 1] : null; }
	}

	public static bool IsEmpty
	{
		get { return shown.Count == 0; }
	}

	public static FForm Load(string name)
	{
		FForm form;
		if (!forms.TryGetValue(name, out form) || form == null)
		{
			GameObject go = WindowMgr.CreateScreen(Path, name);
			if (go == null)
				return null;
			form = go.GetComponent<FForm>();
			forms[name] = form;
		}
		shown.Remove(form);
		shown.Add(form);
		form.gameObject.SetActive(true);
		if (FormShow != null)
			FormShow(true);
		return form;
	}

	public static void Hide(FForm form)
	{
		if (form == null || !shown.Remove(form))
			return;
		form.gameObject.SetActive(false);
		if (FormShow != null)
			FormShow(false);
	}

	public static void HideAll()
	{
		while (shown.Count > 0)
			Hide(shown[shown.Count - 1]);
	}
}
