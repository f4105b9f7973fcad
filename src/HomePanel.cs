/*
 * Shows the player's match-team state from MatchManager. It switches between the no-team and
 * own-team views, and fills the own-team view with the team name, a status text, points and member
 * slots. It shows at most one of the sign-up, candidate or invite buttons, and picks the preMatch,
 * qualify or finalStage view from the season and league status. While enabled it listens to
 * MatchManager events. Detail and league-status changes redraw everything through OnShow. Member
 * and sign-state changes redraw only their own parts.
 */
using System;

using UnityEngine;


public class HomePanel : MonoBehaviour {

    public GameObject nonTeam;
    public GameObject ownTeam;
    public GameObject preMatch;
    public GameObject qualify;
    public GameObject finalStage;

    public GameObject create;
    public GameObject recommend;
    public GameObject teamRule;

    public UILabel teamName;
    public UILabel teamState;
    public UILabel integral;
    public UILabel tip;
    public GameObject signUp;
    public GameObject candicate;
    public GameObject invite;

    public MatchMembers members;

    /// <summary>
    /// Click handlers are bound once here. MatchManager subscriptions are added in OnEnable and
    /// removed in OnDisable, so a hidden panel gets no updates.
    /// </summary>
    protected void Awake() {

        UIEventListener.Get(create).onClick += OnCreate;
        UIEventListener.Get(recommend).onClick += OnRecommend;
        UIEventListener.Get(teamRule).onClick += OnTeamRule;
        UIEventListener.Get(signUp).onClick += OnSignUp;
        UIEventListener.Get(candicate).onClick += OnCandicate;
        UIEventListener.Get(invite).onClick += OnInvite;
    }

    protected void OnEnable() {
        MatchManager.DetailChanged += OnDetailChanged;
        MatchManager.MemberChanged += OnMemberChanged;
        MatchManager.StateChanged += OnSignChanged;
        MatchManager.LeagueStatusNotify += OnDetailChanged;
        // All three action buttons start hidden on each enable. They stay hidden until
        // OnSignChanged runs, either through OnShow or through a member or state event.
        signUp.SetActive(false);
        candicate.SetActive(false);
        invite.SetActive(false);
    }

    protected void OnDisable() {
        MatchManager.DetailChanged -= OnDetailChanged;
        MatchManager.MemberChanged -= OnMemberChanged;
        MatchManager.StateChanged -= OnSignChanged;
        MatchManager.LeagueStatusNotify -= OnDetailChanged;
    }

    public void OnShow() {
        bool hasTeam = MatchManager.IsJoined;

        nonTeam.SetActive(!hasTeam);
        ownTeam.SetActive(hasTeam);

        if (hasTeam) {
            teamName.text = MatchManager.ExtendName;
            if (MatchManager.Detail != null) {
                if (MatchManager.HasQualifier) {
                    // With a qualifier, the state text is built from Detail.leftfightnum. Without
                    // one, a fixed text is used instead.
                    teamState.text = TextPool.Get(30057, MatchManager.Detail.leftfightnum);
                } else {
                    teamState.text = TextPool.Get(30058);
                }
            } else
                teamState.text = string.Empty;

            integral.text = string.Format("{0}: {1}", TextPool.GetConcept(138), MatchManager.Point);
            // OnMemberChanged ends by calling OnSignChanged, so both branches settle the action
            // buttons.
            OnMemberChanged();
        } else {
            OnSignChanged();
        }

        // This is true only when Detail exists and issign equals 0. Only statuses -3 and -1 read
        // it.
        bool hasApplied = MatchManager.Detail != null && MatchManager.Detail.issign == 0;
        // Season 0 shows preMatch whatever the league status is.
        if (MatchManager.Season == 0) {
            preMatch.SetActive(true);
            qualify.SetActive(false);
            finalStage.SetActive(false);
        } else {
            int state = MatchManager.LeagueStatus.curstatus;
            // In every branch exactly one stage object is active. Statuses -2 and 0 show qualify,
            // and -4 shows preMatch. Statuses -3 and -1 depend on hasApplied, and any other value,
            // such as 1 or -5, shows finalStage.
            switch (state) {
            case -2:
            case 0:
                preMatch.SetActive(false);
                qualify.SetActive(true);
                finalStage.SetActive(false);
                break;

            case -4:
                preMatch.SetActive(true);
                qualify.SetActive(false);
                finalStage.SetActive(false);
                break;

            case -3:
            case -1:
                if (hasApplied) {
                    preMatch.SetActive(false);
                    qualify.SetActive(true);
                    finalStage.SetActive(false);
                } else {
                    preMatch.SetActive(true);
                    qualify.SetActive(false);
                    finalStage.SetActive(false);
                }
                break;

            default:
                preMatch.SetActive(false);
                qualify.SetActive(false);
                finalStage.SetActive(true);
                break;
            }
        }
    }

    /// <summary>
    /// The checks run in priority order: sign, then candidate, then empty seat. The first match
    /// shows its button and hides the other two. If none match, all three are hidden.
    /// </summary>
    private void OnSignChanged() {
        if (MatchManager.HasSign) { // 已报名
            signUp.SetActive(true);
            candicate.SetActive(false);
            invite.SetActive(false);
        } else if (MatchManager.HasCandidate) { // 申请
            signUp.SetActive(false);
            candicate.SetActive(true);
            invite.SetActive(false);

        } else if (MatchManager.HasEmptySeat) {
            signUp.SetActive(false);
            candicate.SetActive(false);
            invite.SetActive(true);
        } else {
            signUp.SetActive(false);
            candicate.SetActive(false);
            invite.SetActive(false);
        }
    }

    /// <summary>
    /// Without Detail no member is rendered, and every slot is cleared.
    /// </summary>
    private void OnMemberChanged() {
        int idx = 0;

        if (MatchManager.Detail != null) {
            // When the member count reaches the slot count, this stops rendering early. No
            // slot is left to clear, and OnSignChanged still runs.
            foreach (var member in MatchManager.Detail.members) {
                members.members[idx++].Render(member);
                if (idx > members.members.Length - 1)
                    break;
            }
        }

        // This clears the slots after the last rendered member. For example, 3 members in 5 slots
        // fill slots 0 to 2 and clear slots 3 and 4.
        while (idx < members.members.Length) {
            members.members[idx++].Clear();
        }

        OnSignChanged();
    }

    #region onclick
    private void OnCreate(GameObject go) {
        // MatchManager.InitCreate is called before the CreateMatchTeam form loads.
        MatchManager.InitCreate();
        FormMgr.Load("CreateMatchTeam");
    }

    private void OnRecommend(GameObject go) {
        DialogMgr.Load("MatchTeamRecommend");
    }

    private void OnTeamRule(GameObject go) {
        HelpDialog.Help(HelpDialog.Type.MatchTeamRule);
    }

    private void OnSignUp(GameObject go) {
        // Sign-up needs at least 4 members. With fewer, a callboard text is shown and Sign is
        // never called.
        if (MatchManager.MemberCount < 4) {
            Callboard.Show(778);
            return;
        }
        MatchManager.Sign();
    }

    private void OnCandicate(GameObject go) {
        FormMgr.Load("MatchCandidate");
    }

    private void OnInvite(GameObject go) {
        // Once a qualifier exists, every click only shows a notice. Before that, a hero captain
        // gets the invite dialog and anyone else gets a different notice.
        if (!MatchManager.HasQualifier) {
            if (MatchManager.IsHeroCaptain) {
                GiftPersonDialog.Show(GiftPersonDialog.Style.Invite_Match_Team);
            } else {
                Callboard.Show(30064);
            }
        } else {
            Callboard.Show(30059);
        }
    }
    #endregion

    /// <summary>
    /// Detail and league-status events both end up here and redraw the whole panel through OnShow.
    /// </summary>
    private void OnDetailChanged() {
        // Render
        OnShow();
    }
}
