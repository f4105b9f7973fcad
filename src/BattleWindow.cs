/*
 * Battle home screen showing the greenWizzard button and the player's rank points. Awake wires the
 * button and subscribes to the green fight status refresh, and Start subscribes to the server's
 * RetrySuccess. After a retry succeeds, ShowThis shows the window again, clears the current room
 * and re-triggers the wizard while progress is below 14. OnDestroy removes both subscriptions.
 */
using UnityEngine;
using com.syvanex.data;
using com.syvanex.fight;

public class BattleWindow : Window
{
    public GameObject greenWizzard;
    public UILabel scoreLabel;

    public override void Awake()
    {
        base.Awake();
        UIEventListener.Get(greenWizzard).onClick += OnGreenWizzard;
        UserManager.refreshGreenFightStatus += onFreshmanStatus;

        // A progress of int.MaxValue hides the button outright. Any other value shows it only
        // until the green fight is finished.
        if (UserManager.greenHandProgress != int.MaxValue)
        {
            greenWizzard.SetActive(!UserManager.isGreenFightFinished);
        }
        else
        {
            greenWizzard.SetActive(false);
        }
    }

    private void OnGreenWizzard(GameObject sender)
    {
        EventManager.Dispatch(OfflineEvents.GreenMode, null);
    }

    private void onFreshmanStatus()
    {
        greenWizzard.SetActive(!UserManager.isGreenFightFinished);
    }

    public void Start()
    {
        GsServer.Instance.RetrySuccess += ShowThis;
        UserManager.CheckShowAnnouce();
    }

    private void ShowThis()
    {
        WindowMgr.Show(this, true, false);
        CurrentRoom.instance.Clear();
        GreenHandWizzard.instance.Hide();
        
        if(UserManager.greenHandProgress < 14)
        {
            GreenHandWizzard.instance.Trigger();
        }

    }

    public void OnEnable()
    {
        if (scoreLabel != null)
        {
            scoreLabel.text = TextPool.Get(436, UserManager.RankPoint);
        }
    }

    public override void OnDestroy()
    {
        GsServer.Instance.RetrySuccess -= ShowThis;
        UserManager.refreshGreenFightStatus -= onFreshmanStatus;
        base.OnDestroy();
    }
}
