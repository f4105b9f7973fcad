/*
 * Keeps the client's league playoff state in static fields and moves it through request and reply
 * pairs. Each public request method sends a Cs message through GsServer, and the matching Response
 * overload applies the Sc reply, shows a Callboard text and raises one of the events so views can
 * re-read the properties. A team passes through a forming phase held in CreateMember and
 * CreateDetail, then a created phase held in Detail, with Members as an id index over
 * Detail.members; CandicateMember holds candidates, and the type values 2, 1 and 3 in invites and
 * leaves select among these three lists. In both member lists the first entry is the captain. The
 * viewTeaming flag decides whether an incoming team detail replaces the player's own Detail or
 * only fills CurrentDetail for viewing.
 */
using com.syvanex.user;
using com.syvanex.society;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// 季后赛
/// </summary>
public static class MatchManager
{
    /// <summary>
    /// Events carry no arguments and are raised only after the handler has updated state, so
    /// listeners read the new values from the static properties.
    /// </summary>
    public static event Action CreateInfoChanged;
    public static event Action CreateSuccess;
    public static event Action MemberChanged;
    public static event Action DetailChanged;
    public static event Action CaptainChanged;
    public static event Action AcceptSucess;
    public static event Action RecommendChanged;
    public static event Action CandicateChanged;
    public static event Action StateChanged;
    public static event Action PageChanged;
    public static event Action FamerNotify;
    public static event Action MatchInfoNotify;
    public static event Action LeagueStatusNotify;
    public static event Action MatchStateQualify;

    /// <summary>一个队伍最大成员字长</summary>
    public const int MaxName = 6;

    /// <summary>当前队伍ID：返回-1为没参加队伍</summary>
    public static int TeamId { get { return Detail == null ? -1 : Detail.id; } }
    /// <summary>所参赛队信息</summary>
    public static ScLeagueTeamDetail Detail { get; private set; }
    /// <summary>所参赛队成员信息 <队员ID, 队员信息></summary>
    public static readonly Dictionary<int, LeagueMemberInfo> Members = new Dictionary<int, LeagueMemberInfo>();
    /// <summary>冠军队员信息</summary>
    public static ScLeagueFamer Famer { get; set; }
    /// <summary>赛季冠军队员信息 <赛季, 冠军信息></summary>
    public static readonly Dictionary<int, ScLeagueFamer> Famers = new Dictionary<int, ScLeagueFamer>();
    /// <summary>赛季状态信息</summary>
    public static readonly ScLeagueStatus LeagueStatus = new ScLeagueStatus { };
    /// <summary>赛季赛事对战信息</summary>
    public static readonly Dictionary<int, LeagueMatchPairInfo[]> MatchPairs = new Dictionary<int, LeagueMatchPairInfo[]>();
    /// <summary>正创建的队伍信息</summary>
    public static readonly LeagueTeamDetail CreateDetail = new LeagueTeamDetail { };
    /// <summary>正创建中的成员信息</summary>
    public static readonly LinkedList<LeagueMemberInfo> CreateMember = new LinkedList<LeagueMemberInfo>();
    /// <summary>所参赛队伍页信息</summary>
    public static ScLeagueChartList Chart { get; private set; }
    /// <summary>是否在查看队伍信息</summary>
    public static bool viewTeaming { get; private set; }
    /// <summary>所参赛队伍推荐 <队ID, 队伍推荐信息></summary>
    public static readonly Dictionary<int, LeagueChartSimpleInfo> Recommends = new Dictionary<int, LeagueChartSimpleInfo>();
    /// <summary>所参赛队者阅览申请人 <申请人ID, 申请人信息></summary>
    public static readonly Dictionary<int, Property> Applicants = new Dictionary<int, Property>();
    /// <summary>所参赛队候补队员</summary>
    public static readonly LinkedList<LeagueMemberInfo> CandicateMember = new LinkedList<LeagueMemberInfo>();
    /// <summary>赛季赛图对战空队列</summary>
    public static readonly LeagueMatchPairInfo[] EmptyPairs = new LeagueMatchPairInfo[0];
    /// <summary>查询队伍名</summary>
    public static string SearchName { get; private set; }

    /// <summary>
    /// 队名扩展
    /// </summary>
    public static string ExtendName { get { return string.Format("{0}: {1}", TextPool.GetConcept(135), TeamName); } }
    /// <summary>
    /// 队长名扩展
    /// </summary>
    public static string ExtendCaptain { get { return string.Format("{0}: {1}", TextPool.GetConcept(136), Captain); } }
    /// <summary>
    /// 建队时间
    /// </summary>
    public static string CreatedTime { get { return Created_Time(Detail != null ? Detail.createtime : 0); } }

    /// <summary>
    /// Same "label: value" format as ExtendName, but for any name passed in rather than only the
    /// current TeamName.
    /// </summary>
    public static string Extend_Name(string name)
    {
        return string.Format("{0}: {1}", TextPool.GetConcept(135), name);
    }

    /// <summary>
    /// Counterpart of ExtendCaptain for an arbitrary captain name.
    /// </summary>
    public static string Extend_Captain(string captain)
    {
        return string.Format("{0}: {1}", TextPool.GetConcept(136), captain);
    }

    /// <summary>
    /// Unlike the other helpers, takes its label from TextPool.Get rather than TextPool.GetConcept.
    /// </summary>
    public static string Extend_Reason(string reson)
    {
        return string.Format("{0}: {1}", TextPool.Get(145), reson);
    }

    /// <summary>
    /// Single-count form; the two-argument overload below uses a different label and shows
    /// "count/capacity".
    /// </summary>
    public static string Extend_Person(int person)
    {
        return string.Format("{0}: {1}", TextPool.GetConcept(138), person);
    }

    /// <summary>
    /// Example: Extend_Person(3, 5) yields its label followed by "3/5".
    /// </summary>
    public static string Extend_Person(int person, int capacity)
    {
        return string.Format("{0}: {1}/{2}", TextPool.GetConcept(139), person, capacity);
    }

    public static string Created_Time(int createtime)
    {
        // Converts the raw value with CalendarUtil.timeToServer and keeps only the day part;
        // CreatedTime passes 0 when there is no Detail instead of skipping the call.
        var datetime = CalendarUtil.timeToServer(createtime);
        return string.Format("{0}: {1}", TextPool.GetConcept(137), Formatter.ToDayDate(datetime));
    }

    public static LeagueMemberInfo GetMember(int roleid)
    {
        LeagueMemberInfo member;
        // Returns null rather than throwing when the id is not in the current team's Members.
        return Members.TryGetValue(roleid, out member) ? member : null;
    }

    public static bool IsCaptain(int roleid)
    {
        // The captain is whoever is first in Detail.members; Response(ScLeagueAppoint) keeps this
        // true by moving the appointed member to the front. First is null on an empty list, so
        // this assumes at least one member.
        return Detail == null ? false : Detail.members.First.Value.id == roleid;
    }

    public static int CaptainId
    {
        // -1 when there is no team, matching TeamId.
        get { return Detail == null ? -1 : Detail.members.First.Value.id; }
    }

    public static bool IsHeroCaptain
    {
        get { return IsCaptain(UserManager.GetUserId()); }
    }

    /// <summary>
    /// Forming-phase counterpart of IsHeroCaptain: InitCreate puts the local user first, so the
    /// creator counts as captain until a sync reply replaces the list.
    /// </summary>
    public static bool IsCreatingCaptain { get { return CreateMember.Count > 0 && UserManager.isOwner(CreateMember.First.Value.id); } }
    /// <summary>
    /// Judged by the Members index, which Response(ScLeagueTeamDetail) rebuilds and accepted
    /// invites extend, not by Detail.
    /// </summary>
    public static bool IsJoined { get { return Members.Count > 0; } }
    public static int MemberCount { get { return Members.Count; } }
    /// <summary>
    /// True for any positive curstatus, the same test that makes Response(ScLeagueStatus) request
    /// match pairs.
    /// </summary>
    public static bool HasPan { get { return LeagueStatus.curstatus > 0; } }
    /// <summary>
    /// issign 0 is the value a successful ApplyQualifier reply sets, and Appoint, Kickout and Leave
    /// all refuse while it holds.
    /// </summary>
    public static bool HasQualifier { get { return Detail != null && Detail.issign == 0; } }
    /// <summary>
    /// Becomes true once a successful check-in reply adds the local user's id to checkinroles.
    /// </summary>
    public static bool HasSign { get { return Detail != null && Detail.checkinroles.Contains(UserManager.GetUserId());} }
    /// <summary>
    /// A successful candidate application sets canback to 1, so this turns false afterwards.
    /// </summary>
    public static bool HasCandidate { get { return Detail != null && Detail.canback == 0; } }
    public static bool HasEmptySeat { get { return Detail != null && Detail.capacity > Detail.members.Count; } }

    public static void ViewTeam(int id)
    {
        // Set before sending so the detail reply goes to CurrentDetail instead of overwriting
        // Detail; it stays set until ViewTeamEnd or Clear.
        viewTeaming = true;
        GetLeagueTeamDetail(id);
    }

    public static void ViewTeamEnd()
    {
        viewTeaming = false;
        CurrentDetail = null;
    }

    /// <summary>
    /// 显示队员详细信息
    /// </summary>
    /// <param name="season"></param>
    /// <param name="rank"></param>
    public static void ViewTeamMember(int season, int rank)
    {
        // The reply arrives as ScLeagueRecordDetail, which fills CurrentRecord and opens the
        // members dialog.
        GsServer.Instance.Send(new CsLeagueRecordDetail(season, rank));
    }

    /// <summary>
    /// 显示队员详细信息(shareFriend)
    /// </summary>
    /// <param name="season"></param>
    /// <param name="teamid"></param>
    public static void ViewTeamMemberById(int season, int teamid)
    {
    }

    /// <summary>
    /// 当前查看队伍信息
    /// </summary>
    public static ScLeagueTeamDetail CurrentDetail { get; private set; }

    /// <summary>
    /// 当前查看队员信息
    /// </summary>
    public static ScLeagueRecordDetail CurrentRecord { get; private set; }

    /// <summary>
    /// 获取对战
    /// </summary>
    /// <param name="stage"></param>
    /// <returns></returns>
    public static LeagueMatchPairInfo[] GetMatchPairs(int stage)
    {
        LeagueMatchPairInfo[] pairs;
        // Stages not yet received return the shared EmptyPairs array, so callers can iterate
        // without a null check.
        return MatchPairs.TryGetValue(stage, out pairs) ? pairs : EmptyPairs;
    }

    /// <summary>
    /// 初始化
    /// </summary>
    public static void Initialize()
    {
        Clear();
    }

    private static void Clear()
    {
        Detail = null;
        Members.Clear();
        Famer = null;
        Famers.Clear();
        MatchPairs.Clear();
        // CreateDetail and the collections are readonly, so they are emptied in place and
        // references held elsewhere stay valid.
        Clear(CreateDetail);
        CreateMember.Clear();
        CandicateMember.Clear();
        Recommends.Clear();
        Applicants.Clear();
        CurrentDetail = null;
        // Resetting the flag makes the next team detail reply update Detail again. LeagueStatus is
        // not reset here.
        viewTeaming = false;
        Chart = null;
        SearchName = string.Empty;
    }

    /// <summary>
    /// 队名
    /// </summary>
    public static string TeamName { get { return Detail != null ? Detail.detail.name : string.Empty; } }
    /// <summary>
    /// 队长姓名
    /// </summary>
    public static string Captain { get { return Detail != null ? Detail.members.First.Value.name : string.Empty; } }
    /// <summary>
    /// 比赛队人数上限
    /// </summary>
    public static int Capacity { get { return Detail != null ? Detail.capacity : 5; } }
    /// <summary>
    /// 比赛队伍人数
    /// </summary>
    public static int Persons { get { return Detail != null ? Detail.members.Count : 0; } }
    /// <summary>
    /// 比赛队的点数
    /// </summary>
    public static int Point { get { return Detail != null ? Detail.point : 0; } }
    /// <summary>
    /// 赛季
    /// </summary>
    public static int Season { get { return LeagueStatus != null ? LeagueStatus.curseason : 0; } }
    /// <summary>
    /// 传入页索引
    /// </summary>
    public static int PageIndex { get { return Chart != null ? Chart.pageindex : 0; } }
    /// <summary>
    /// 传出页总数
    /// </summary>
    public static int PageTotal { get { return Chart != null && Chart.totalpage > 0 ? Chart.totalpage : 1; } }
    /// <summary>
    /// 当前页
    /// </summary>
    public static LinkedList<LeagueChartSimpleInfo> Page { get { return Chart == null ? null : Chart.leagueteams; } }

    /// <summary>
    /// 创建队
    /// </summary>
    public static void InitCreate()
    {
        // Adds the local user only when the list is empty, so repeated calls never duplicate them
        // and they stay first, which makes them captain.
        if (CreateMember.Count < 1)
        {
            var property = UserManager.userInfo.pro;
            CreateMember.AddLast(new LeagueMemberInfo(UserManager.userInfo.id, property.name, property.vipstatus, property.monthcard, property.rank, property.iconid, 0));
        }
    }

    public static void ClearCreate()
    {
        // Only the forming list is dropped, and only while no created team exists.
        if (Detail == null)
        {
            CreateMember.Clear();
        }
    }

    /// <summary>
    /// 创建队
    /// </summary>
    public static void CreateTeam()
    {
        // Ids are collected in list order, so the captain's id goes first.
        var roleids = new List<int>();
        foreach (var member in CreateMember)
        {
            roleids.Add(member.id);
        }
        // Sends the current CreateDetail fields with the ids; nothing local changes until the
        // ScLeagueCreateTeam reply.
        GsServer.Instance.Send(new CsLeagueCreateTeam(CreateDetail, roleids));
    }
    /// <summary>
    /// 比赛进度有新的变化
    /// </summary>
    /// <param name="core"></param>
    public static void Response(ScLeagueRankInfoChange core)
    {
        // Progress updates that arrive before the team detail has loaded are dropped.
        if (Detail == null)
        {
            return;
        }
        Detail.leftfightnum = core.leftfightnum;
        Detail.point = core.point;
        if (DetailChanged != null) DetailChanged();
    }

    public static void Response(ScLeagueCreateTeam create)
    {
        // Negative results map to error texts; any other value, including 0, counts as success and
        // raises CreateSuccess.
        switch (create.res)
        {
            case -1: Callboard.Show(133); break;
            case -2: Callboard.Show(134); break;
            case -3: Callboard.Show(137); break;
            case -4: Callboard.Show(135); break;
            case -5: Callboard.Show(665); break;
            default:
                Callboard.Show(768);
                if (CreateSuccess != null) CreateSuccess(); break;

        }
    }
    /// <summary>
    /// 接受邀请
    /// </summary>
    public static void AcceptInvite(int type, int inviterid, int ret)
    {
        // The message takes ret before inviterid, the reverse of this method's parameter order.
        GsServer.Instance.Send(new CsLeagueAcceptInvite(type, ret, inviterid));
    }

    public static void Response(ScLeagueAcceptInvite accept)
    {
        // -1 and -3 show errors and -2 is silent; only 0 changes state.
        switch (accept.res)
        {
            case -1: Callboard.Show(135); break;
            case -2: break;
            case -3: Callboard.Show(774, accept.beinviteroleinfo.name); break;
            case 0:
                // invitetype picks the list: 2 the forming list, 1 the created team, 3 the
                // candidates, matching the Leave dispatcher.
                switch (accept.invitetype)
                {
                    //组队的时候不需要发消息上去
                    case 2:
                        // The local user's own acceptance adds nothing here.
                        if (!UserManager.isOwner(accept.beinviteroleinfo.id))
                        {
                            Callboard.Show(773, accept.beinviteroleinfo.name);
                            CreateMember.AddLast(accept.beinviteroleinfo);
                            if (MemberChanged != null) MemberChanged();
                        }
                        break;
                    //创建后被邀请不要发消息
                    case 1:
                        // The duplicate check keeps an id from getting a second entry in Members
                        // and Detail.members.
                        if (!UserManager.isOwner(accept.beinviteroleinfo.id)
                            && !Members.ContainsKey(accept.beinviteroleinfo.id))
                        {
                            Callboard.Show(773, accept.beinviteroleinfo.name);
                            // Index and ordered list are updated together so they stay consistent;
                            // Leave does the same in reverse.
                            Members[accept.beinviteroleinfo.id] = accept.beinviteroleinfo;
                            Detail.members.AddLast(accept.beinviteroleinfo);
                            if (MemberChanged != null) MemberChanged();
                        }
                        else
                        {
                            // Reached when the accepted role is the local user or is already a
                            // member.
                            Callboard.Show(30041);
                            DialogMgr.Hide("LeagueInvite");
                        }
                        break;
                    case 3:
                        if (!UserManager.isOwner(accept.beinviteroleinfo.id))
                        {
                            CandicateMember.AddLast(accept.beinviteroleinfo);
                            if (CandicateChanged != null) CandicateChanged();
                        }
                        else
                        {
                            Callboard.Show(30041);
                            DialogMgr.Hide("LeagueInvite");
                        }
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// 任命下一个队长
    /// </summary>
    /// <param name="roleid"></param>
    public static void Appoint(int roleid)
    {
        // Refused once the team has signed up (issign 0).
        if (Detail != null && Detail.issign == 0)
        {
            Callboard.Show(30059);
            return;
        }
        GsServer.Instance.Send(new CsLeagueAppoint(roleid));
    }

    public static void Response(ScLeagueAppoint appoint)
    {
        if (Detail == null)
        {
            return;
        }
        LeagueMemberInfo roledate;
        // Ignored if the id is not in Members; otherwise Remove then AddFirst moves that member to
        // the head, so IsCaptain, CaptainId and Captain report them, and both events fire.
        if (Members.TryGetValue(appoint.appointroleid, out roledate))
        {
            Detail.members.Remove(roledate);
            Detail.members.AddFirst(roledate);
            if (CaptainChanged != null) CaptainChanged();
            if (MemberChanged != null) MemberChanged();
        }
    }

    /// <summary>
    /// 邀请好友或入队推荐
    /// </summary>
    public static void Invite(int type, int roleid)
    {
        GsServer.Instance.Send(new CsLeagueInvite(type, roleid));
    }

    public static void Response(ScLeagueInvite invite)
    {
        var info = invite.inviteroleinfo;
        // Only shows the invite prompt with the inviter's details; no state is stored.
        MatchCreateRequest.Show(invite.invitetype, info.id, info.name, info.icon, info.rank);
    }

    public static void Kickout(int type, int roleid)
    {
        // Same sign-up gate as Appoint and Leave.
        if (Detail != null && Detail.issign == 0)
        {
            Callboard.Show(30059);
            return;
        }
        GsServer.Instance.Send(new CsLeagueKickout(type, roleid));
    }

    public static void Response(ScLeagueKickout kickout)
    {
        // Kick replies reuse the leave dispatcher, so a kicked member is removed exactly as a
        // leaving one.
        Leave(kickout.kickouttype, kickout.kickoutroleid);
    }

    public static void Response(ScLeagueWatch res)
    {
        // Only the listed error codes show a text; any other result does nothing.
        switch (res.res)
        {
            case -1:
                Callboard.Show(30053);
                break;
            case -2:
                Callboard.Show(30054);
                break;
            case -3:
                Callboard.Show(8);
                break;
        }
    }

    /// <summary>
    /// 离开
    /// </summary>
    public static void Leave(int code)
    {
        // Same sign-up gate as Appoint and Kickout.
        if (Detail != null && Detail.issign == 0)
        {
            Callboard.Show(30059);
            return;
        }
        GsServer.Instance.Send(new CsLeagueLeave(code));
        // The forming list is emptied right away, before the reply arrives.
        CreateMember.Clear();
    }

    public static void Response(ScLeagueLeave leave)
    {
        Leave(leave.leavetype, leave.roleid);
    }

    static void Leave(int type, int roleid)
    {
        // Any type other than 1, 2 or 3 is ignored.
        switch (type)
        {
            case 2:
                LeaveInCreate(roleid);
                break;
            case 1:
                LeaveInTeam(roleid);
                break;
            case 3:
                LeaveInCandicate(roleid);
                break;
        }
    }

    static void LeaveInCreate(int roleid)
    {
        // The local user's own departure resets all league state.
        if (UserManager.isOwner(roleid))
        {
            QuitSuccess();
            return;
        }

        //离队队长
        if (CreateMember.Count > 0 && CreateMember.First.Value.id == roleid)
        {
            // When the forming captain leaves, the team is dropped for the remaining members too:
            // state is cleared and all forms hidden.
            QuitSuccess();
            FormMgr.HideAll();
            return;
        }

        //离队成员
        foreach (var member in CreateMember)
        {
            if (member.id == roleid)
            {
                CreateMember.Remove(member);
                if (MemberChanged != null) MemberChanged();
                // Breaking right after Remove is required, since continuing to enumerate a
                // LinkedList after changing it throws InvalidOperationException.
                break;
            }
        }
    }

    static void LeaveInTeam(int roleid)
    {
        if (UserManager.isOwner(roleid))
        {
            QuitSuccess();
            return;
        }

        LeagueMemberInfo member;
        // Ids not in Members are ignored; otherwise the member leaves both the index and the
        // ordered list.
        if (Members.TryGetValue(roleid, out member))
        {
            Callboard.Show(776, member.name);
            Members.Remove(roleid);
            Detail.members.Remove(member);
            if (MemberChanged != null) MemberChanged();
        }
    }

    static void LeaveInCandicate(int roleid)
    {
        foreach (var can in CandicateMember)
        {
            if (can.id == roleid)
            {
                CandicateMember.Remove(can);
                if (CandicateChanged != null) CandicateChanged();
                // Same rule: stop enumerating immediately after removing.
                break;
            }
        }
    }

    static void QuitSuccess()
    {
        Clear();
        // Only a MatchWindow is swapped for the main window; other windows stay.
        if (WindowMgr.current is MatchWindow)
        {
            WindowMgr.LoadWindow("MainWindow");
        }
    }

    /// <summary>
    /// 更新队信息
    /// </summary>
    public static void LeagueUpdate()
    {
        // Sends CreateDetail, so edits made to it are what the server receives, both while forming
        // and for a created team.
        GsServer.Instance.Send(new CsLeagueUpdateInfo(CreateDetail));
    }

    public static void Response(ScLeagueUpdateInfo info)
    {
        switch (info.res)
        {
            case -1:
                Callboard.Show(133);
                break;
            case -2:
                Callboard.Show(134);
                break;
            default:
                if (Detail != null)
                {
                    // Detail takes the server's object itself, while CreateDetail gets a field
                    // copy because it is readonly.
                    Detail.detail = info.info;
                }
                Copy(CreateDetail, info.info);
                if (CreateInfoChanged != null) CreateInfoChanged();
                // Closes whichever editing view is open, the create form or the rewrite dialog.
                var createView = FormMgr.Current as MatchCreateTeam;
                if (createView != null)
                {
                    FormMgr.Hide(createView);
                }
                var view = DialogMgr.currentDialog as MatchRewriteInfo;
                if (view != null)
                {
                    DialogMgr.Hide(view, false);
                }
                break;
        }
    }
    /// <summary>
    /// 更新创建队成员信息
    /// </summary>
    /// <param name="sync"></param>
    public static void Response(ScLeagueSyncInfo sync)
    {
        // The server list replaces the local forming list whole, including its order and therefore
        // its captain.
        CreateMember.Clear();
        foreach (var member in sync.members)
        {
            CreateMember.AddLast(member);
        }
        FormMgr.Load("MatchCreateView");
        if (AcceptSucess != null) AcceptSucess();
    }

    /// <summary>
    /// 获取赛季赛图对阵
    /// </summary>
    public static void RequestAllMatch()
    {
        var status = LeagueStatus.curstatus;
        // Does nothing when the current stage is already cached.
        if (status > 0 && !MatchPairs.ContainsKey(status))
        {
            // Requests the stage below (status >> 1) unchecked, the current stage, then doubles
            // upward while below 16, skipping cached stages. Example: status 4 sends 2 and 4, then
            // 8 and 16. Status 1 gives codId 0, so nothing below is sent; codId restarts at 1 and
            // 2, 4, 8, 16 follow.
            var codId = status >> 1;
            if (codId > 0)
            {
                GsServer.Instance.Send(new CsLeagueMatchInfo(codId));
            }
            GsServer.Instance.Send(new CsLeagueMatchInfo(status));
            if (codId < 1)
            {
                // Restarting from the current stage lets the doubling loop cover every stage above
                // it.
                codId = status;
            }
            while (codId < 16)
            {
                codId <<= 1;
                if (!MatchPairs.ContainsKey(codId))
                {
                    GsServer.Instance.Send(new CsLeagueMatchInfo(codId));
                }
            }
        }
    }

    public static void RequestMatch(int stage)
    {
        // Sends without checking MatchPairs.
        GsServer.Instance.Send(new CsLeagueMatchInfo(stage));
    }

    public static void Response(ScLeagueMatchInfo info)
    {
        var count = info.matchinfo.Count;
        // The message list is copied into a fresh array; an existing entry for the stage is
        // overwritten.
        var pairs = new LeagueMatchPairInfo[count];
        info.matchinfo.CopyTo(pairs, 0);
        MatchPairs[info.stage] = pairs;
        if (MatchInfoNotify != null) MatchInfoNotify();
    }
    /// <summary>
    /// 赛季状态
    /// </summary>
    /// <param name="status"></param>
    public static void Response(ScLeagueStatus status)
    {
        // Fields are copied into the readonly LeagueStatus instead of replacing it, so
        // RequestAllMatch then reads the new curstatus.
        Copy(LeagueStatus, status);
        if (status.curstatus > 0)
        {
            RequestAllMatch();
        }
        if (LeagueStatusNotify != null) LeagueStatusNotify();
    }

    /// <summary>
    /// 队长报名
    /// </summary>
    public static void ApplyQualifier()
    {
        GsServer.Instance.Send(new CsLeagueSign());
    }

    public static void Response(ScLeagueSign info)
    {
        // 1 and 2 show errors; any other result counts as success.
        switch (info.res)
        {
            case 1:
                Callboard.Show(30042);
                break;
            case 2:
                Callboard.Show(779);
                break;
            default:
                // From here HasQualifier is true and Appoint, Kickout and Leave are refused.
                Detail.issign = 0;
                Callboard.Show(780);
                if (MatchStateQualify != null) MatchStateQualify();
                break;
        }
    }

    /// <summary>
    /// 签到
    /// </summary>
    public static void Sign()
    {
        GsServer.Instance.Send(new CsLeagueCheckIn());
    }

    public static void Response(ScLeagueCheckIn checkin)
    {
        switch (checkin.res)
        {
            case 0:
                Callboard.Show(788);
                // Adding the local id makes HasSign true without refetching the team.
                Detail.checkinroles.Add(UserManager.GetUserId());
                if (StateChanged != null) StateChanged();
                break;
            default:
                Callboard.Show(789);
                break;
        }
    }

    /// <summary>
    /// 申请为候补队员
    /// </summary>
    public static void ApplyCandicate()
    {
        GsServer.Instance.Send(new CsLeagueBack());
    }

    public static void Response(ScLeagueBack back)
    {
        switch (back.res)
        {
            case 0:
                Callboard.Show(790);
                // Makes HasCandidate false.
                Detail.canback = 1;
                if (StateChanged != null) StateChanged();
                break;
            default:
                Callboard.Show(791);
                break;
        }
    }

    /// <summary>
    /// 队伍详细信息(本赛季)
    /// </summary>
    /// <param name="id"></param>
    public static void GetLeagueTeamDetail(int id)
    {
        GsServer.Instance.Send(new CsLeagueTeamDetail(id));
    }

    public static void Response(ScLeagueTeamDetail info)
    {
        // While viewing another team, the reply only fills CurrentDetail and opens the check
        // dialog; Detail and Members stay untouched.
        if (viewTeaming)
        {
            CurrentDetail = info;
            DialogMgr.Load("CheckTeamInfo");
        }
        else
        {
            Detail = info;
            // Members is rebuilt from scratch as an id index over the new Detail.members, so no
            // stale ids survive.
            Members.Clear();
            foreach (var member in Detail.members)
            {
                Members[member.id] = member;
            }
            if (DetailChanged != null) DetailChanged();
        }
    }

    /// <summary>
    /// 队员上线通知
    /// </summary>
    /// <param name="add"></param>
    public static void Response(ScLeagueMemberOnlineAdd add)
    {
        if (Detail == null)
        {
            return;
        }
        LeagueMemberInfo info;
        if (Members.TryGetValue(add.roleid, out info))
        {
            // The online notice sets isonline to 0 and the offline notice below sets it to 1.
            info.isonline = 0;
            // No text for the local user or while in an online game, but DetailChanged still
            // fires.
            if (!UserManager.isOwner(add.roleid) && !CurrentRoom.isInOnlineGame)
            {
                Callboard.Show(770, info.name, TextPool.Get(107));
            }
            if (DetailChanged != null) DetailChanged();
        }
    }

    /// <summary>
    /// 队员离线通知
    /// </summary>
    /// <param name="remove"></param>
    public static void Response(ScLeagueMemberOnlineRemove remove)
    {
        if (Detail == null)
        {
            return;
        }
        LeagueMemberInfo info;
        if (Members.TryGetValue(remove.roleid, out info))
        {
            info.isonline = 1;
            if (!UserManager.isOwner(remove.roleid) && !CurrentRoom.isInOnlineGame)
            {
                Callboard.Show(770, info.name, TextPool.Get(108));
            }
            if (DetailChanged != null) DetailChanged();
        }
    }

    public static void RequestFamer(int season)
    {
        GsServer.Instance.Send(new CsLeagueFamer(season));
    }

    public static void Response(ScLeagueFamer famer)
    {
        // Famer is always the most recent reply, whatever its season; Famers caches one entry per
        // season.
        Famer = famer;
        Famers[famer.seasonnum] = famer;
        if (FamerNotify != null) FamerNotify();
    }
    /// <summary>
    /// 获取关于队伍排行信息
    /// </summary>
    /// <param name="name"></param>
    public static void GetPageByName(string name)
    {
        // SearchName is non-empty only after a name search, since RequestPage sets it back to
        // empty.
        SearchName = name;
        GsServer.Instance.Send(new CsLeagueChartPageByName(name));
    }
    /// <summary>
    /// 获取关于队伍排行信息
    /// </summary>
    /// <param name="page"></param>
    public static void RequestPage(int page)
    {
        SearchName = string.Empty;
        GsServer.Instance.Send(new CsLeagueChartList(page));
    }

    public static void Response(ScLeagueChartList chart)
    {
        // Replies to both name searches and page requests land here and replace Chart whole.
        Chart = chart;
        if (PageChanged != null) PageChanged();
    }

    public static void GetRecommends()
    {
        GsServer.Instance.Send(new CsLeagueRecommendTeam());
    }

    public static void Response(ScLeagueRecommendTeam recommends)
    {
        // The recommendation set is replaced wholesale, not merged.
        Recommends.Clear();
        foreach (var recommend in recommends.teams)
        {
            Recommends[recommend.Key] = recommend.Value;
        }
        if (RecommendChanged != null) RecommendChanged();
    }

    /// <summary>
    /// 报名入队
    /// </summary>
    /// <param name="teamid"></param>
    public static void Join(int teamid)
    {
        GsServer.Instance.Send(new CsLeagueJoin(teamid));
    }

    public static void Response(ScLeagueJoin join)
    {
        // 0 and -3 show texts naming the team; -1 and -2 are silent.
        switch (join.res)
        {
            case 0:
                Callboard.Show(773, join.leaguename);
                break;
            case -1: break;
            case -2: break;
            case -3:
                Callboard.Show(777, join.leaguename);
                break;
        }
    }
    /// <summary>
    /// 接受申请加入信息
    /// </summary>
    /// <param name="roleid"></param>
    /// <param name="ret"></param>
    public static void AcceptJoin(int roleid, int ret)
    {
        // Only -1 drops the applicant locally; 0 leaves the entry in place. The reply is sent in
        // both cases.
        switch (ret)
        {
            case 0: break;
            case -1:
                Property property;
                if (Applicants.TryGetValue(roleid, out property))
                {
                    Applicants.Remove(roleid);
                }
                break;
        }
        GsServer.Instance.Send(new CsLeagueJoinRes(ret, roleid));
    }

    public static void Response(ScLeagueJoinList list)
    {
        // Because Applicants is emptied first, each entry queues a NewMemberLeague dialog unless
        // its key already appeared earlier in the same list.
        Applicants.Clear();
        foreach (var info in list.infos)
        {
            if (!Applicants.ContainsKey(info.Key))
            {
                //申请入队
                var dialog = DialogMgr.queueDialog("NewMemberLeague", false) as NewMemberLeagueDialog;
                // If the queued dialog is not a NewMemberLeagueDialog, no data is set.
                if (dialog != null)
                {
                    dialog.SetData(info);
                }
            }
            Applicants[info.Key] = info.Value;
        }
    }

    public static void Response(ScLeagueJoinListAdd add)
    {
        // A repeat application overwrites the stored entry, and a dialog is queued every time.
        Applicants[add.roleid] = add.info;
        //申请入队弹出通知
        var dialog = DialogMgr.queueDialog("NewMemberLeague", false) as NewMemberLeagueDialog;
        if (dialog != null)
        {
            dialog.SetData(new KeyValuePair<int, Property>(add.roleid, add.info));
        }
    }

    public static void Response(ScLeagueRecordDetail detail)
    {
        CurrentRecord = detail;
        DialogMgr.Load("HallofFameMembers");
    }

    static void Copy(LeagueTeamDetail des, LeagueTeamDetail src)
    {
        // Field-by-field copy, so des keeps its identity while taking src's values.
        des.name = src.name;
        des.icon = src.icon;
        des.qq = src.qq;
        des.phone = src.phone;
        des.wechat = src.wechat;
    }

    static void Clear(this LeagueTeamDetail detail)
    {
        detail.name = string.Empty;
        detail.icon = 0;
        detail.qq = string.Empty;
        detail.phone = string.Empty;
        detail.wechat = string.Empty;
    }

    static void Clear(this ScLeagueStatus status)
    {
        status.curstatus = 0;
        status.curseason = 0;
        status.historyseasonnum = 0;
        status.stagetime = 0;
    }

    static void Copy(ScLeagueStatus des, ScLeagueStatus src)
    {
        // Same pattern for status, used to keep the readonly LeagueStatus instance.
        des.curstatus = src.curstatus;
        des.curseason = src.curseason;
        des.historyseasonnum = src.historyseasonnum;
        des.stagetime = src.stagetime;
    }

    public static void Refuse(int roleId)
    {
        // Sends the same reply as AcceptJoin with -1, but leaves Applicants untouched.
        GsServer.Instance.Send(new CsLeagueJoinRes(-1, roleId));
    }

    public static void AlowJoin(int roleId)
    {
        // Sends the accept reply (0) without changing any local state.
        GsServer.Instance.Send(new CsLeagueJoinRes(0, roleId));
    }
}
