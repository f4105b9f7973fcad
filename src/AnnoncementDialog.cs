using UnityEngine;

/// <summary>
/// The game's notice ("Annoncement"): the notice table's text, shown once in the lobby after the
/// login and from MainWindow's notice button; closing hides it.
/// </summary>
public class AnnoncementDialog : Dialog
{
	public UILabel content;
	public GameObject close;

	public override void Awake()
	{
		UIEventListener.Get(close).onClick += OnClose;
	}

	public override void OnEnable()
	{
		base.OnEnable();
		content.text = GameData.instance.GetNotice();
	}

	void OnClose(GameObject go)
	{
		DialogMgr.Hide(this);
	}
}
