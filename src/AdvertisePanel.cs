/*
 * Runs a banner carousel that swipes to the next advertisement texture every few seconds and, when
 * tapped, opens the window named by a text-pool entry for that slot. AdvertisePanel sizes the
 * carousel to the image array in Awake, then fills each item from the array as the carousel
 * activates it and moves the indicator to match. OnEnable draws the indicator and starts the
 * auto-swipe coroutine. AdvertiseCarousel snaps its appear and disappear tweens to their end state
 * and destroys them when disabled, so a half-played tween is not left on the item.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class AdvertiseCarousel : DynamicListCarousel
{
    public override void OnDisable()
    {
        if (mAppear != null)
        {
            mAppear.Sample(1, true);
            NGUITools.Destroy(mAppear);
            mAppear = null;
        }
        if (mDisappear != null)
        {
            mDisappear.Sample(1, true);
            NGUITools.Destroy(mDisappear);
            mDisappear = null;
        }
    }
}

public class AdvertisePanel : MonoBehaviour
{
    private const int Gap = 5;
	public Texture2D[] images;
	public DynamicListCarousel adverCarousel;
	public StaticIndicator indicator;

    //广告→商城链接表
    public const string AD_AWP = "AD_AWP";
    public const string AD_FirstRecharge = "AD_FirstRecharge";
    public const string AD_M4A1 = "AD_M4A1";
    public const string AD_GoldenAK = "AD_GoldenAK";
    public const string AD_QBZ95_Camo = "AD_QBZ95_Camo";
    private static readonly Dictionary<string, int> advertises = new Dictionary<string, int>();

    public void Awake()
    {
		adverCarousel.SetItemCount(images.Length);
		adverCarousel.onPreActivate += onPreActiveAdvertise;
        adverCarousel.onItemSelected += onItemSelected;
		adverCarousel.SetActivePosition(0, true);

        advertises[AD_M4A1] = 2007;
        advertises[AD_GoldenAK] = 2001;
        advertises[AD_QBZ95_Camo] = 2005;
    }
	
    void onItemSelected(GameObject sender)
    {
        // Taps during a swipe animation are ignored, so activeIndex is read only once it has
        // settled.
        if (!adverCarousel.isTweening)
        {
            // Clamped into the image range, e.g. activeIndex 7 with 5 images gives 4, which
            // selects text entry 90004.
            int index = Mathf.Clamp(adverCarousel.activeIndex,0,images.Length-1);
            string pageName = TextPool.GetConcept(90000 + index);
            if (string.IsNullOrEmpty(pageName))
            {
                return;
            }
            if (pageName.IndexOf("StoreWindow") == 0) //stopwindow目标需要打开特定道具
            {
                StoreWindow storeWindow = (StoreWindow)WindowMgr.GetWindow("StoreWindow");
                //StoreWindow|.weapon[.kind[.commodityid,
                //StoreWindow|0|4|3001,
                //StoreWindow|9|3,
                String[] infos = pageName.Split(new char[] { '|' });
                // The entry must have exactly four '|' parts (name, weapon, kind, commodity)
                // before a selection is applied; a bad number throws and is caught, and the store
                // window still opens on the line below.
                if (infos.Length == 4)
                {
                    try
                    {
                        storeWindow.SetSelectedState(int.Parse(infos[1]), int.Parse(infos[2]), int.Parse(infos[3]));
                    }
                    catch (System.Exception exp)
                    {
                    }
                }
                
                WindowMgr.Show(storeWindow, true, false);
            }
            else if (pageName.IndexOf("ActivityForm") == 0) //活动页面需要选中特定活动
            {
                String[] infos = pageName.Split(new char[] { '|' });
                // Exactly two parts are needed, the second being the gift id stored in
                // PackPanel.SelectedGiftId before the activity window loads.
                if (infos.Length == 2)
                {
                    try
                    {
                        PackPanel.SelectedGiftId = int.Parse(infos[1]);
                    }
                    catch (System.Exception exp)
                    {
                    }
                }
                WindowMgr.LoadWindow("ActivityForm");
            }
            else
            {
                WindowMgr.LoadWindow(pageName);
            }
        }
    }
	
	private void onPreActiveAdvertise(GameObject activeObj, int index)
	{
		UITexture image = activeObj.GetComponent<UITexture>();
		// The modulo wraps indexes past the array, e.g. index 6 with 5 images shows image 1.
		image.mainTexture = images[index % images.Length];
		indicator.setCurrentIndicator(index);
	}
	
	public void OnEnable()
	{
		indicator.Render(images.Length);
		StartCoroutine(PlayAdvertise());
	}

	IEnumerator PlayAdvertise()
	{
		// The loop checks enabled only after each wait, so a final swipe can still happen after
		// the component is disabled.
		while (enabled)
		{
			yield return new WaitForSeconds(Gap);
			adverCarousel.Swipe(false);
		}
	}
}
