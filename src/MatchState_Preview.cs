/*
 * Renders one league match pairing: team names, start time, a tip and an enter button. Render with
 * null data, or a disable, falls back to placeholder texts with the button off. Clicking the
 * object enters the league room when the match is the player's own; otherwise it watches the
 * pairing by team A's id.
 */
using com.syvanex.society;
using System;
using UnityEngine;

public class MatchState_Preview : MonoBehaviour
{
    public UILabel time;
    public UILabel teamL;
    public UILabel teamR;
    public UILabel tip;
    public UIButton enter;
    public UILabel enterLabel;
    private bool isMyGame;
    public LeagueMatchPairInfo PreviewData
    {
        get;
        private set;
    }
    
    protected void Awake()
    {
        UIEventListener.Get(this.gameObject).onClick += OnClicked;
    }

    protected void OnDisable()
    {
        Clear();
    }
	public void Clear()
    {
        time.text = TextPool.GetConcept(30046);
        teamL.text = teamR.text =string.Empty;
        tip.text = TextPool.GetConcept(30048);
        enter.isEnabled = false;
    }
	public void Render(int teamCount = 0,int index = 0, LeagueMatchPairInfo data = null, bool isMyGame = false)
    {
        this.isMyGame = isMyGame;
        PreviewData = data;
        if(data == null)
        {
            Clear();
            return;
        }
        teamL.text =data.teama;
        teamR.text = data.teamb;
        DateTime baseTime=  CalendarUtil.timeToServer(data.starttime);
        DateTime now = DateTime.Now;
        // Entry is allowed only when both team ids are positive and the server-converted start
        // time falls on the same day of the same year as the local clock.
        enter.isEnabled = data.teamaid >0 && data.teambid>0 &&(now.DayOfYear == baseTime.DayOfYear && now.Year == baseTime.Year);
		time.text = Formatter.ToHourDate(data.starttime);
        enterLabel.text = TextPool.Get((isMyGame?30049:30050));
		// With exactly two teams a fixed text is shown; otherwise the text gets the team count and
		// a one-based index, so index 0 displays as 1.
		tip.text= teamCount == 2 ? TextPool.Get(30052):TextPool.Get(30051,teamCount,index+1);
    }

    private void OnClicked(GameObject go)
    {
        if (isMyGame)
        {
			FightManager.EnterLeagueRoom ();
        }else{
			if(PreviewData!=null){
				FightManager.WatchLeagueMatch(PreviewData.teamaid);
			}
		}

    }
}
