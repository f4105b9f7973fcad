/*
 * Line picker window. Render asks FightManager for line info, and onLineInfo, which is subscribed
 * only while the window is enabled, fills the list and clears IsRendering once the list finishes
 * its render task. Tapping an entry stores its line in FightManager.currentLine and opens the
 * lobby, unless the player's rank rules that line out.
 */
using System.Collections.Generic;
using UnityEngine;
using com.syvanex.data;
using com.syvanex.fight;

public class LineWindow : Window
{
    public UIImageButton enter;

    private LineListMgr mLineListMgr = null;

    private float lastRefreshTime;

    public override void Awake()
    {
        base.Awake();

        mLineListMgr = NGUITools.GetInChild<LineListMgr>(gameObject);
        mLineListMgr.onItemSelected += onItemTaped;
        UIEventListener.Get(enter.gameObject).onClick += onRefresh;

    }

    public void OnEnable()
    {
        FightManager.onLineInfo += onLineInfo;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        FightManager.onLineInfo -= onLineInfo;
    }

    public override System.Collections.IEnumerator Render()
    {
		if ( !IsPrepared() )
			yield break;

		IsRendering=true;
        FightManager.ShowLine(false);
    }

    public void onItemTaped(BaseListItem<LineItemData> item)
    {
        if (item.data.line < 1 && UserManager.GetRank() > 19)
        {
            //19级以上玩家无法进入新手房
            Callboard.Show(162, 19);
            return;
        }

        if (item.data.line == 1 && UserManager.GetRank() < 30)
        {
            //30级以上玩家方能进入达人房
            Callboard.Show(599, 30);
            return;
        }

        // Reached only after both rank checks pass.
        FightManager.currentLine = item.data.line;
        WindowMgr.LoadWindow("LobbyWindow");
    }

    public void onRefresh(GameObject sender)
    {
        float timespan = UnityEngine.Time.time;
        // Taps within half a second of the last refresh are ignored. For example, a tap at time
        // 10.3 after a refresh at 10.0 sends nothing.
        if (timespan - lastRefreshTime < 0.5){return;}

        lastRefreshTime = UnityEngine.Time.time;

        FightManager.ShowLine(false);
    }

    private void onLineInfo(LineItemData[] lines)
    {
        mLineListMgr.SetDataSouce(lines);
		StartCoroutine(RenderLineList());
    }
    
	private System.Collections.IEnumerator RenderLineList()
	{
		yield return StartCoroutine(mLineListMgr.RenderTask());
		IsRendering=false;
	}
}
