/*
 * Daily-task panel. On each enable it builds one entry per GameData daily task, with its current
 * progress and 1-based position, sorts the entries and renders them through entryMgr. The static
 * instance is set only while the panel is enabled, so Refresh rebuilds the list only when a panel
 * is showing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using com.syvanex.data;

public class TaskPanel : MonoBehaviour
{
    public TaskEntryMgr entryMgr;

    private static TaskPanel instance;

    protected void Awake()
    {
        entryMgr.grid.cellWidth = 880f;
        entryMgr.grid.cellHeight = 130f;
    }

    protected void OnEnable()
    {
        instance = this;
        UpdateList();
    }

    protected void OnDisable()
    {
        instance = null;
    }

    protected void OnDestroy()
    {
        instance = null;
    }

    private void UpdateList()
    {
        int i = 0;
        List<TaskEntryData> list = new List<TaskEntryData>();
        foreach (DailyTask task in GameData.instance.DailyTasks)
        {
            ++i;
            list.Add(new TaskEntryData() {
                task = task,
                progress = ActivityManager.GetDailyTaskProgress(task.id),
                index = i
            });
        }
        list.Sort(Compare);
        entryMgr.SetDataSouce(list);
        StartCoroutine(entryMgr.RenderTask());
    }

    public static void Refresh()
    {
        if (instance != null)
        {
            instance.UpdateList();
        }
    }

    /// <summary>
    /// Sort order is claimable tasks first, then in-progress tasks by highest progress ratio, then
    /// completed tasks. Ties fall back to the original position.
    /// </summary>
    private static int Compare(TaskEntryData d1, TaskEntryData d2)
    {
        if (d1.progress >= d1.task.times && d2.progress >= d2.task.times)
        {
            return d1.index - d2.index;
        }
        if (d1.progress >= d1.task.times)
        {
            return -1;
        }
        if (d2.progress >= d2.task.times)
        {
            return 1;
        }

        if (d1.progress < 0 && d2.progress < 0)
        {
            return d1.index - d2.index;
        }
        if (d1.progress < 0)
        {
            return 1;
        }
        if (d2.progress < 0)
        {
            return -1;
        }
       
        // Compares progress/times ratios by cross-multiplying instead of dividing. For example,
        // 1/2 against 2/5 gives 1*5-2*2=1, which is negated to -1, so the 1/2 task comes first.
        int p = d1.progress * d2.task.times - d2.progress * d1.task.times;
        return p != 0 ? (-p) : (d1.index - d2.index);
    }
}
