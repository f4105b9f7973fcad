/*
 * Reminder dialog that points either at the week card window or, when any week or month card still
 * has time left, at the activity packs panel. The choice is made afresh on every enable and kept
 * in type, so the go-to button opens the matching window.
 */
using UnityEngine;
using System;
using GCON = GlobalConfigs;

public class Remainder : Dialog
{
    public GameObject close;
    public GameObject goTo;
    public UILabel title;
    public UILabel content;

    public enum Type
    {
        WeekCard,
        Activity,
    }
    Type type;

	// Use this for initialization
	public override void  Awake ()
    {
        UIEventListener.Get(close).onClick += OnClose;
        UIEventListener.Get(goTo).onClick += OnDetail;
    }

    public override void OnEnable()
    {
        base.OnEnable();

        // Defaults to the week card prompt; any remaining card time switches to the activity
        // prompt.
        type = Type.WeekCard;

        if (ActivityManager.leftWeekCardATime() > 0
            || ActivityManager.leftWeekCardBTime() > 0
            || ActivityManager.leftMonthCardTime() > 0)
        {
            type = Type.Activity;
        }

        switch (type)
        {
            // 周卡提示
            case Type.WeekCard:
                title.text = TextPool.GetConcept(81);
                content.text = TextPool.Get(20010);
                break;
            // 活动提示
            case Type.Activity:
                title.text = TextPool.GetConcept(82);
                content.text = TextPool.Get(20011);
                break;
        }
    }

    void OnClose(GameObject go)
    {
        DialogMgr.Hide(this);
    }

    void OnDetail(GameObject go)
    {
        // Hidden first; if the activity form cannot be found, nothing else opens.
        DialogMgr.Hide(this);

        switch (type)
        {
            case Type.WeekCard:
                WindowMgr.LoadWindow("WeekCardWindow");
                break;
            case Type.Activity:
                ActivityForm form = (ActivityForm)WindowMgr.GetWindow("ActivityForm");
                if (form != null)
                {
                    form.Render(ActivityForm.PanelType.Packs);
                    WindowMgr.Show(form);
                }
                break;
        }
    }
}
