/*
 * Presents one tutorial step at a time and moves the tutorial state forward in AGreenGuider. Show
 * loads a step's config, plays its audio, and then shows either a picture panel (steps 2, 11 and
 * 15) or the center text label. Clicking Next on the center label moves on: step 1 completes at
 * once, while other text steps show a pointing indicator and tip panel and then receive the task.
 * Picture steps complete when a backdrop click dismisses them. The indicator slides toward its
 * target over SlipTime, then follows the target every frame until indicateTrans changes.
 */
using UnityEngine;
using System.Collections;

public class GreenParts : MonoBehaviour
{
    const float SlipTime = 0.5f;
	
    public GuideLabel center;
    public GlintLabel indicator;
    public GuideLabel handheld;
	
	public GuideLabel detail;
	public GuideLabel detail2;
	
	public GameObject bg;
	public GameObject tipPanel;
	public UILabel tipTitle;
	public UILabel tipDetail;
	public UITexture guidePic;
	
	public AudioClip clickAudio;
	
	/// <summary>
	/// Config of the step last passed to Show. Indicate(int) reads its fields, so Show must run
	/// first.
	/// </summary>
	com.syvanex.data.GameGuide guideData;
	
	Transform indicateTrans;
	
	/// <summary>
	/// Time.time at the moment a picture panel opened, compared against by the click handlers.
	/// </summary>
	float showTime;
	/// <summary>
	/// Ticket for Slipping. A newer slide raises it, so older slides stop and never start
	/// following.
	/// </summary>
	int slipIndex;

    protected void Awake()
    {
        center.Click += this.OnCenterClick;
		
		UIEventListener.Get(bg).onClick += OnBGClicked;
    }

    protected void OnDestroy()
    {
        center.Click = null;
    }

	#region show/hide
    public void Show(int guideid)
    {
		// Passing false leaves the center label alone while the indicator, tip panel and backdrop
		// are hidden. The backdrop is then turned back on.
		HideAll(false);
		
		NGUITools.SetActive(bg, true);
		
    	guideData = GuideConfigs.Instance.GetGuide(guideid);
		if (null != guideData)
		{
			AudioClip clip = AudioTools.PlayAudio(guideData.audio0, false);
			
			if (FullPic(guideid))
				return;
			
			Show(guideData.content, null != clip ? clip.length : SlipTime);
		}
    }
	
	public void Indicate(GameObject go, string content)
	{
		// With no target or no loaded step, the indicator is hidden and indicateTrans is cleared,
		// which ends the Following loop.
		if (null != go && null != guideData)
		{
			TransIndicator(guideData.indicator, go.transform);
		}
		else
		{
			if (indicator.gameObject.activeSelf)
			{
				indicator.gameObject.SetActive(false);
			}
			
			indicateTrans = null;
		}
	}
	
	public void ShowBG()
	{
		NGUITools.SetActive(bg, true);
	}

    private void Show(string content, float time)
    {
        center.Text = content;
		
		if (!center.gameObject.activeSelf)
		{
			center.gameObject.SetActive(true);
		}
    }

    /// <summary>
    /// full defaults to true, which hides the center label as well.
    /// </summary>
    private void HideAll(bool full = true)
    {
        if (indicator.gameObject.activeSelf)
        {
            indicator.gameObject.SetActive(false);
        }
		
		CloseTip();
		
		if (full && center.gameObject.activeSelf)
		{
			center.gameObject.SetActive(false);
		}
		
		NGUITools.SetActive(bg, false);
    }
	
	public void CloseTip()
	{
		if (tipPanel.activeSelf)
		{
			tipPanel.SetActive(false);
		}
	}

    void OnCenterClick()
    {
		NGUITools.SetActive(bg, false);
		
		NGUITools.PlaySound(clickAudio);
		
		// Picture steps are moved on by their own handlers, so for them this click only closes the
		// backdrop.
		bool fullPic = FullPic(AGreenGuider.CurrentID);
		if (fullPic)
			return;
		
		switch(AGreenGuider.CurrentID)
		{
		case 1://第一个tips文字讲解完毕后，立即回调mono切换到下一个tips内容
			AGreenGuider.TaskComplete();
			break;
		default://第二个tips文字讲解完毕后，做点击手指图标变消失
			Indicate(AGreenGuider.CurrentID);
			if (center.gameObject.activeSelf)
			{
				center.gameObject.SetActive(false);
			}
			AGreenGuider.TaskReceive();
			break;
		}
    }
	
	void OnHandheldClick()
	{
		// Returns early only when showTime is more than 2 seconds ahead of now. Example: a panel
		// opened at 10 and clicked at 10.5 tests 12.5 < 10, which is false, so the click goes
		// through.
		if (Time.time + 2 < showTime)
			return;
		
		handheld.gameObject.SetActive(false);
		NGUITools.SetActive(bg, false);
		
		switch(AGreenGuider.CurrentID)
		{
		case 2://图片解说完成，完成目标2
			AGreenGuider.TaskComplete();
			break;
		default:
			break;
		}
	}
	
	void OnDetailClick()
	{
		if (Time.time + 2 < showTime)
			return;
		
		detail.gameObject.SetActive(false);
		NGUITools.SetActive(bg, false);
		
		switch(AGreenGuider.CurrentID)
		{
		case 11://技能详解
			AGreenGuider.TaskComplete();
			break;
		default:
			break;
		}
	}
	
	void OnDetail2Click()
	{
		if (Time.time + 2 < showTime)
			return;
		
		detail2.gameObject.SetActive(false);
		NGUITools.SetActive(bg, false);
		
		if (AGreenGuider.CurrentID == 15)
		{
			AGreenGuider.TaskComplete();
		}
	}
	
	/// <summary>
	/// Backdrop clicks dismiss the picture panel of the current step and do nothing on other steps.
	/// </summary>
	void OnBGClicked(GameObject go)
	{
		switch(AGreenGuider.CurrentID)
		{
		case 2://图片解说完成，完成目标2
			OnHandheldClick();
			break;
		case 11:
			OnDetailClick();
			break;
		case 15:
			OnDetail2Click();
			break;
		default:
			break;
		}
	}
	#endregion
	
	#region show pic
	bool FullPic(int guideid)
	{
		switch(guideid)
		{
		case 2://手持武器、矿物、实验服解说。
			handheld.gameObject.SetActive(true);
			center.gameObject.SetActive(false);
			showTime = Time.time;
			return true;
		case 11://技能详解
			detail.gameObject.SetActive(true);
			center.gameObject.SetActive(false);
			showTime = Time.time;
			return true;
		case 15:
			detail2.gameObject.SetActive(true);
			center.gameObject.SetActive(false);
			showTime = Time.time;
			return true;
		}
		return false;
	}
	#endregion
	
	
	#region pic
	public void Indicate(int guideid)
	{
		// The target comes from GreenPanel's id map. With no panel or an unmapped id, the
		// indicator is not moved and following stops.
		GameObject go = GreenPanel.Instance != null ? GreenPanel.Instance.GetIndicateObj(guideid) : null;
		if (null != go)
		{
			TransIndicator(guideData.indicator, go.transform);
		}
		else
		{
			indicateTrans = null;
		}

		// Steps with neither a title nor a tip skip the tip panel entirely.
		if(string.IsNullOrEmpty(guideData.title) && string.IsNullOrEmpty(guideData.tip))
		{
			return;
		}

		if(!tipPanel.activeSelf)
		{
			tipPanel.SetActive(true);
		}
		
		tipTitle.text = guideData.title;
		tipDetail.text = guideData.tip;
		// StartCoroutine needs an active object, so the picture loads only while the parts are
		// active in the hierarchy. Otherwise the texture is cleared.
		if(!string.IsNullOrEmpty(guideData.pic) && gameObject.activeInHierarchy)
		{
			StartCoroutine(RenderGuidePic(guideData.pic));
		}
		else
		{
			guidePic.mainTexture = null;
		}
	}
	
	IEnumerator RenderGuidePic(string name)
	{
		string path = CsRoleMgr.instance.GetGuidePath(name);
		AssetLoader loader = Level.Instance != null ? Level.Instance.AssetLoader : null;
		if(null != loader)
		{
			yield return loader.Load(path, true);
			guidePic.mainTexture = AssetLoader.getResource<Texture2D>(path);
		}
	}
	#endregion
	
	#region indicator
    private void TransIndicator(string text, Transform des, bool local = false, GlintDirection dir = GlintDirection.Down)
    {
    	StartCoroutine(Slipping(text, des, local, dir));
    }

    /// <summary>
    /// 滑动
    /// </summary>
    /// <param name="text">文字内容</param>
    /// <param name="desTrans">目标</param>
    /// <param name="local">本地坐标</param>
    private IEnumerator Slipping(string text, Transform desTrans, bool local, GlintDirection dir)
    {
		int tmpIndex = ++slipIndex;
		
		indicator.Text = text;
		indicator.transform.localPosition = Vector3.zero;
		indicator.Set(dir);
		
		NGUITools.SetActive(indicator.gameObject, true);
    	
		float time = 0f;
		// The destination is taken once. Slerp then moves from the origin toward it with t =
		// time/SlipTime, so after 0.25 s the indicator is halfway along the arc, and Slerp clamps
		// t above 1.
		Vector3 des = desTrans.position;
		while(tmpIndex == slipIndex && time < SlipTime)
		{
			yield return 0;
			
			time += Time.deltaTime;
			if (local)
			{
				indicator.transform.localPosition = Vector3.Slerp(Vector3.zero, des, time/SlipTime);
			}
			else
			{
				indicator.transform.position = Vector3.Slerp(Vector3.zero, des, time/SlipTime);
			}
		}
		
		// Only the slide that is still current hands over to following.
		if(tmpIndex == slipIndex)
		{
			StartCoroutine(Following(desTrans, local));
		}
    }
	
	IEnumerator Following(Transform target, bool local)
	{
		indicateTrans = target;
		
		// Ends when indicateTrans is set to anything else, such as null from Indicate or a new
		// target from a later Following.
		while(indicateTrans == target)
		{
			if (local)
			{
				indicator.transform.localPosition = indicateTrans.position;
			}
			else
			{
				indicator.transform.position = indicateTrans.position;
			}
			yield return 0;
		}
	}
	#endregion
}
