/*
 * List row for one daily task, showing its name, description and reward icons plus a status of
 * complete, in progress or claimable. RenderTask draws the text one frame in and then loads the
 * icon. While enabled, the row listens for daily-task advances; when its own task advances, it
 * refreshes the status and queues the GetPrize dialog with the task's rewards if the progress is
 * negative. The effort button opens the task's window, form or dialog, and the obtain button
 * requests the reward.
 */
using System.Text;
using System.Collections;
using UnityEngine;
using com.syvanex.data;

public class TaskEntry : BaseListItem<TaskEntryData>
{
    public UITexture icon;
    public UILabel title;
    public UILabel notes;

    public UISprite[] icons;
    public UILabel[] amounts;

    public UILabel progress;
    public GameObject complete;
    public GameObject obtain;
    public GameObject effort;

    public override void Awake()
    {
        UIEventListener.Get(obtain).onClick += OnObtain;
        UIEventListener.Get(effort).onClick += OnEffort;
        complete.gameObject.SetActive(false);
        obtain.SetActive(false);
        effort.SetActive(false);
    }

    public void OnEnable()
    {
        ActivityManager.DailyTaskAdvance += OnDailyTaskAdvance;
    }

    public void OnDisable()
    {
        icon.mainTexture = null;
        ActivityManager.DailyTaskAdvance -= OnDailyTaskAdvance;
    }

    private void OnDailyTaskAdvance(int id)
    {
        if (data.task.id == id)
        {
            data.progress = ActivityManager.GetDailyTaskProgress(id);
            RenderStatus(data.task, data.progress);

			// Negative progress is the complete state, matching RenderStatus.
			if ( data.progress < 0 )
			{
				AccountRewardDialog d = DialogMgr.queueDialog("GetPrize",false) as AccountRewardDialog;
				if ( d != null )
				{
					d.SetData( new RewardMoney(){
						gem = data.task.gemReward,
						honor = data.task.honorReward,
						gold = data.task.goldReward,
						exp = data.task.expReward,
						point = data.task.pointReward,
					} );
				}
			}
        }
    }

    private void OnObtain(GameObject go)
    {
        ActivityManager.RequestDailyTaskReward(data.task.id);
    }

    private void OnEffort(GameObject go)
    {
        // A window wins over a form, and a form wins over a dialog. With none of them set, the tap
        // does nothing.
        if (!string.IsNullOrEmpty(data.task.window))
        {
            WindowMgr.LoadWindow(data.task.window);
        }
        else if (!string.IsNullOrEmpty(data.task.form))
        {
            FormMgr.Load(data.task.form);
        }
        else if (!string.IsNullOrEmpty(data.task.dialog))
        {
            DialogMgr.Load(data.task.dialog);
        }
    }

    protected override IEnumerator RenderTask()
    {
        yield return 0;
        Render();

        string path = GameData.instance.GetTaskIconPath(data.task);
        AssetLoader loader = WindowMgr.current.loader;
        yield return loader.Load(path, true);
        icon.mainTexture = AssetLoader.getResource<Texture2D>(path);
    }

    private void Render()
    {
        DailyTask task = data.task;
        title.text = task.name;
        notes.text = task.description;

        GameData.SetIconAmounts(icons, amounts,
            task.gemReward, task.honorReward, task.goldReward,
            task.expReward, task.pointReward
        );

        RenderStatus(task, data.progress);
    }

    private void RenderStatus(DailyTask task, int prog)
    {
        // Below 0 is complete, 0 up to times-1 is in progress, and times or more is claimable. For
        // example, with times 3: -1 is complete, 2 shows effort and 3 shows obtain.
        complete.gameObject.SetActive(prog < 0);
        effort.SetActive(0 <= prog && prog < task.times);
        obtain.SetActive(prog >= task.times);
        
        if (prog < 0)
        {
            progress.text = string.Empty;
        }
        else
        {
            // The shown count is capped at times, so 5 of 3 prints (3/3) in the second colour.
            // Counts below times use the first colour.
            prog = Mathf.Clamp(prog, 0, task.times);
            StringBuilder sb = new StringBuilder(prog < task.times ? "[00ff00]" : "[ffc040]");
            progress.text = sb.Append("(").Append(prog).Append("/").Append(task.times).Append(")[-]").ToString();
        }
    }
}
