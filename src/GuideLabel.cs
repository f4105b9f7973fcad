/*
 * Base class for tutorial labels. Awake finds the child label, an optional background sprite, and
 * optional Skip and Next buttons by name. Next invokes the Click delegate, and Skip makes the hero
 * quit through ClientManager. The Text setter stores the value and writes it to the label at once
 * if active; otherwise OnEnable applies it when the label is next enabled.
 */
using UnityEngine;


public class GuideLabel : MonoBehaviour
{
	string text;
	
	[HideInInspector]
	public Transform cachedTrans;
	[HideInInspector]
	public UILabel label;
	[HideInInspector]
	public UISprite bgMsg;
	[HideInInspector]
	public System.Action Click;
	
	UIButton skip;
	UIButton next;
	
	public string Text
	{
		set
		{
			text = value;
			
			if (gameObject.activeSelf)
			{
				label.text = text;
			}
		}
	}
	
	
	protected virtual void Awake()
	{
		cachedTrans = transform;
		// The child named label is required. bgMsg, Skip and Next may be absent.
		label = transform.FindChild("label").GetComponent<UILabel>();
		
		Transform bg = transform.FindChild("bgMsg");
		if (null != bg)
		{
			bgMsg = bg.GetComponent<UISprite>();
		}
		
		Transform tr = transform.FindChild("Skip");
		if (null != tr)
		{
			skip = tr.GetComponent<UIButton>();
			UIEventListener.Get(skip.gameObject).onClick += OnSkip;
		}
		
		tr = transform.FindChild("Next");
		if (null != tr)
		{
			next = tr.GetComponent<UIButton>();
			UIEventListener.Get(next.gameObject).onClick += OnNext;
		}
	}
	
	protected virtual void OnEnable()
	{
		label.text = text;
	}
	
	void OnSkip(GameObject go)
	{
		ClientManager.RoleQuit(client.DataPool.HeroID);		
	}
	
	void OnNext(GameObject go)
	{
		if(null != Click)
		{
			Click();
		}
	}
}
