/*
 * Drives a league's qualifier panel, re-rendering on enable and on every
 * MatchManager.MatchStateQualify event while enabled. Statuses -2 and -3 count down to the stage
 * time; any other status shows the stage time as a fixed date. The apply button shows until a
 * qualifier exists, after which the play button replaces it. The play button is enabled only in
 * the countdown statuses with games left. Applying needs detail data, captain rights and a
 * confirmation.
 */
using System;
using com.syvanex.society;
using UnityEngine;
public class MatchState_Qualify : MonoBehaviour
{
    public GameObject rule;
    public GameObject apply;
	public GameObject play;
    private UILabel playLabel;
    private UIButton playBtn;
	public Countdown timeCounter;
    public UILabel timeTip;
    public UILabel notice;
    protected void Awake()
    {
        UIEventListener.Get(rule).onClick += OnRule;
        UIEventListener.Get(apply).onClick += OnApply;
        UIEventListener.Get(play).onClick += OnPlay;
        UILabel[] ll = play.GetComponentsInChildren<UILabel>(true);
        // The first UILabel found under play, inactive ones included, is taken as the button
        // caption.
        playLabel = ll[0];
        playBtn = play.GetComponent<UIButton>();

    }

    protected void OnEnable()
    {
        UpdateStatus();
        MatchManager.MatchStateQualify += UpdateStatus;
    }

    protected void OnDisable()
    {
        MatchManager.MatchStateQualify -= UpdateStatus;
    }

    private void UpdateStatus()
    {
        if(MatchManager.LeagueStatus.curstatus == -3
            || MatchManager.LeagueStatus.curstatus == -2)
        {
            // Counts seconds from local now to the server-converted stage time. The value is
            // clamped at zero, so a stage already past starts the counter at 0 rather than a
            // negative value.
            int seconds = (int)CalendarUtil.timeToServer(MatchManager.LeagueStatus.stagetime).Subtract(DateTime.Now).TotalSeconds;
            if (seconds < 0) seconds = 0;
            timeCounter.Reset(seconds);
            timeCounter.StartJob();
            timeTip.text = TextPool.Get(30062);
            notice.text = TextPool.Get(30067);
        }else
        {
            DateTime stagetime = CalendarUtil.timeToServer(MatchManager.LeagueStatus.stagetime);
            timeCounter.text = Formatter.ToHourDate(stagetime);
            timeCounter.StopJob();
            timeTip.text = TextPool.Get(30063);
            notice.text =TextPool.Get(30066);
        }

		bool hasQualifier = MatchManager.HasQualifier;
        
		apply.SetActive(!hasQualifier);
		play.SetActive(hasQualifier);
        

        if (!hasQualifier)
        {
            // Without a qualifier the play button is hidden, so its label and enabled state are
            // left untouched.
            return;
        }

		if(MatchManager.LeagueStatus.curstatus == -2 
			|| MatchManager.LeagueStatus.curstatus == -3){

			int restgame =MatchManager.Detail.leftfightnum;
            if (restgame > 0)
            {
                playLabel.text = TextPool.Get(30044);
                playBtn.isEnabled = true;
            }else
            {
                playLabel.text = TextPool.Get(30045);
                playBtn.isEnabled = false;
            }

		}else{
			playLabel.text=TextPool.Get(30043);
			playBtn.isEnabled=false;
		}
    }

    private void OnRule(GameObject go)
    {

        HelpDialog.Help(HelpDialog.Type.MatchQualify);
    }
    private void OnApply(GameObject go)
    {
        // Without detail data only a notice is shown. A member who is not captain gets a different
        // notice and no confirmation box.
        if(MatchManager.Detail == null)
        {
            Callboard.Show(30055);
        }else if(MatchManager.IsHeroCaptain)
        {
			ConfirmBox box=(ConfirmBox)ModalMgr.Load("ConfirmBox");
			if(box!=null){
				box.Show(TextPool.Get(802),TextPool.GetConcept(34),ConfirmBox.Type.YesNo);
				box.Done=GoApply;
			}
        }else
        {
            
            Callboard.Show(30056);
        }
    }

    /// <summary>
    /// Only Yes sends the application; No closes the box with no further action.
    /// </summary>
    private void GoApply(ConfirmBox.Style style)
    {
        switch(style)
        {
            case ConfirmBox.Style.Yes:
                MatchManager.ApplyQualifier();
                break;
            case ConfirmBox.Style.No:
                break;
        }
    }
    private void OnPlay(GameObject go)
    {
        GsServer.Instance.Send(new CsLeagueRank());
    }
}
