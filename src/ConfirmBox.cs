using System;
using UnityEngine;

/// <summary>
/// A modal asking yes or no. Show sets the text, the title (hidden when null) and the buttons'
/// words; Done is told which button closed it.
/// </summary>
public class ConfirmBox : BaseModal
{
	public enum Type
	{
		Yes,
		YesNo,
	}

	public enum Style
	{
		Yes,
		No,
	}

	public UILabel content;
	public UILabel title;
	public GameObject yes;
	public GameObject no;
	public GameObject close;
	public UILabel yesLabel;
	public UILabel noLabel;

	public Action<Style> Done;

	public override void Awake()
	{
		base.Awake();
		UIEventListener.Get(yes).onClick += OnYes;
		UIEventListener.Get(no).onClick += OnNo;
		if (close != null)
			UIEventListener.Get(close).onClick += OnNo;
	}

	/// <summary>
	/// The buttons keep the words of the view; Type.Yes shows only the yes button.
	/// </summary>
	public void Show(string text, string caption, Type type)
	{
		SetText(text, caption);
		no.SetActive(type == Type.YesNo);
		if (close != null)
			close.SetActive(true);
	}

	/// <summary>
	/// yesTextId and noTextId are concepts of TextPool; closable shows the close button.
	/// </summary>
	public void Show(string text, string caption, int yesTextId, int noTextId, bool closable = true)
	{
		SetText(text, caption);
		yesLabel.text = TextPool.GetConcept(yesTextId);
		noLabel.text = TextPool.GetConcept(noTextId);
		no.SetActive(true);
		if (close != null)
			close.SetActive(closable);
	}

	private void SetText(string text, string caption)
	{
		content.text = text;
		title.gameObject.SetActive(caption != null);
		title.text = caption ?? string.Empty;
	}

	public override void OnDisable()
	{
		base.OnDisable();
		Done = null;
	}

	void OnYes(GameObject go)
	{
		Close(Style.Yes);
	}

	void OnNo(GameObject go)
	{
		Close(Style.No);
	}

	private void Close(Style style)
	{
		Action<Style> done = Done;
		ModalMgr.Hide(this);
		if (done != null)
			done(style);
	}
}
