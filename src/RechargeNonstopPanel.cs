/*
 * Shows the consecutive-recharge plan: the prize icon and name, the time left to claim and how
 * many of the 3 days are done. Set stores a day count and remaining seconds together with the
 * local time it was called, and each enable renders from that shared static state.
 */
using System;
using System.Collections;
using com.syvanex.data;
using UnityEngine;

public class RechargeNonstopPanel : MonoBehaviour
{
    public const int PresentItem_ID = 3;
    public const int Day_Success = 3;
    public static int RemainTime;

    private static DateTime revcTime;

    public UILabel title;
    public UITexture prizeIcon;
    public UILabel prizeName;
    public GameObject day1;
    public GameObject day2;
    public GameObject day3;
    public UILabel leftTime;
    public UILabel desc;
    public GameObject check;

    public static int RechargeDays = 0;

    public static void Set(int days, int time)
    {
        RechargeDays = days;
        RemainTime = time;
        revcTime = DateTime.Now;
    }

    public void OnEnable()
    {
        title.text = TextPool.Get(420);    //[F2E7BC]持续充值计划[-]

        StartCoroutine(RenderTask());
    }

    IEnumerator RenderTask()
    {
        // Waits one frame before filling the widgets.
        yield return 0;

        PresentItem present = GameData.instance.GetPresentItem(PresentItem_ID);
        Item item = GameData.instance.getItem(present.itemId);
        string path = GameData.instance.GetIconPath(item);
        AssetLoader loader = WindowMgr.current.loader;
        yield return loader.Load(path, true);

        prizeIcon.mainTexture = AssetLoader.getResource<Texture2D>(path);
        prizeName.text = TextPool.Get(417, item.name);  // [F2E7BC]奖励：{0}*1[-]

        //领取时间
        int remainTime = RemainTime - (int)(DateTime.Now - revcTime).TotalSeconds;
        // Remaining time is the stored value minus seconds since Set; e.g. Set(2, 3600) rendered
        // 600 s later gives 3000.
        if(remainTime < 0)
        {
            leftTime.text = TextPool.Get(421);//[818279]奖励已领取！[-]
        }else
        {
            leftTime.text = TextPool.Get(415, ActivityManager.FormatRemaineTime(remainTime));   //[F2E7BC]领取时间：{0}[-]
        }
        leftTime.gameObject.SetActive(remainTime>0);
        
        //充值天数d
        int dones = Mathf.Clamp(RechargeDays, 0, Day_Success);
        // Days are clamped to 0..3, and this replaces the visibility set just above: the time
        // label shows while fewer than 3 days are done.
        leftTime.gameObject.SetActive(dones < Day_Success);
        if(desc != null)
        {
            int undones = Day_Success - dones;
            // A completed plan wins over an expired one; otherwise the remaining time picks
            // between progress and failure text.
            if(undones <= 0)
            {
                desc.text = TextPool.Get(419);//[FE9E01]恭喜，持续充值已达成！[-]
            }
            else if(remainTime > 0)
            {
                desc.text = TextPool.Get(418, dones, undones);//[F2E7BC]距领取礼品还需{0}天您已充值{1}天[-]
            }
            else
            {
                desc.text = TextPool.Get(449);//[F2E7BC]已过领取时间，持续充值已失败！[-]
                leftTime.gameObject.SetActive(false);
            }
        }
        // Each day marker lights once that many days are done.
        day1.SetActive(dones > 0);
        day2.SetActive(dones > 1);
        day3.SetActive(dones > 2);
    }
}
