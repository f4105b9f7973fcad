/*
 * Team room for ranked play, drawn according to RankManager.RankType. Type 0 shows the tier name
 * and icon, and type 2 shows the match title, remaining matches and league score. RenderTask fills
 * one QualifyingMember slot per team player in order and clears the rest, and team sync events
 * restart it. OnEnable sets the header, subscribes to team, window and match updates, and turns
 * off the main toolbar; OnDisable undoes all of these and hides every slot. A switch to any other
 * window drops the current room and rank state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.syvanex.data;
using com.syvanex.fight;

public class QualifyingWindow : Window
{
    public QualifyingMember[] itemSlots;
    public UIImageButton ready;
    public UIImageButton invite;
    public UIImageButton rule;
    public UILabel title;
    public UILabel note;
    public UILabel score;
    public UILabel remain;
    public UITexture iconTier;

    public GameObject rankTitle;
    public GameObject matchTitle;
    public UILabel leagueScore;

    /// <summary>
    /// Set by the opener. When true, a type 0 render marks the team ready automatically. It is
    /// reset on disable.
    /// </summary>
    [HideInInspector]
    public bool isQuickJoin;
   
    private static void onReady(GameObject sender)
    {
        // Only type 2 checks team size here. For example, with 3 players notice 30060 is shown and
        // Ready is not called.
        if (RankManager.RankType == 2 && RankManager.rankplayers.Count < 4)
        {
            // team member should be 4
            Callboard.Show(30060);
            return;
        }
        
        RankManager.Ready();
    }

    private static void onInvite(GameObject sender)
    {
        // A team of 4 or more blocks inviting with notice 582. Type 0 invites use the Qualifying
        // style and all other types use Friendship.
        if (RankManager.rankplayers.Count >= 4)
        {
            Callboard.Show(582);
            return;
        }

        GiftPersonDialog.Show(RankManager.RankType == 0 ? GiftPersonDialog.Style.Qualifying : GiftPersonDialog.Style.Friendship);
    }

    private static void OnRule(GameObject sender)
    {
        // Types 1 and 2 both show the Friendship help. Any other type shows none.
        switch (RankManager.RankType)
        {
            case 0:
                HelpDialog.Help(HelpDialog.Type.Qualifying);
                break;
            case 1:
                HelpDialog.Help(HelpDialog.Type.Friendship);
                break;
            case 2:
                HelpDialog.Help(HelpDialog.Type.Friendship);
                break;
        }
    }

    public override void Awake()
    {
        base.Awake();
        UIEventListener.Get(ready.gameObject).onClick += onReady;
        UIEventListener.Get(invite.gameObject).onClick += onInvite;
        UIEventListener.Get(rule.gameObject).onClick += OnRule;
        title.lineWidth = 0;
    }

    private void onRankChanged()
    {
        // Stops a render already running so that slots are not filled from two team snapshots at
        // once.
        StopAllCoroutines();
        if (IsPrepared())
        {
            StartCoroutine(Render());
        }
    }

    protected override IEnumerator RenderTask()
    {
        // Slots are reactivated first because OnDisable deactivates all of them.
        foreach (QualifyingMember itemSlot in itemSlots)
        {
            itemSlot.gameObject.SetActive(true);
        }

        List<RankPlayerInfo> players = RankManager.rankplayers;
        int i = 0;
        foreach (RankPlayerInfo playerInfo in players)
        {
            // Each player takes the next slot in list order and finishes rendering before the next
            // one starts. The player count must not exceed itemSlots.Length.
            QualifyingMember itemSlot = itemSlots[i++];
            itemSlot.SetDataSource(playerInfo);
            yield return StartCoroutine(itemSlot.Render());
        }

        // Leftover slots are cleared. For example, 2 players in 4 slots clears slots 2 and 3.
        while (i < itemSlots.Length)
        {
            itemSlots[i++].Clear();
        }

        NGUITools.SetActive(invite.gameObject, true);
        // Only the team owner gets the ready button.
        NGUITools.SetActive(ready.gameObject, RankManager.isOwner());

        switch (RankManager.RankType)
        {
            case 0:
                //quickjoin
                if (isQuickJoin)
                {
                    RankManager.Ready();
                }
                leagueScore.gameObject.SetActive(false);
                break;
            case 2:
                leagueScore.gameObject.SetActive(true);
                leagueScore.text = TextPool.Get(30061, MatchManager.Detail.point);
                break;
        }
    }
    
    private void RenderTierTexture(Tier tier)
    {
        StartCoroutine(LoadTierIcon(GameData.instance.GetTierPath(tier)));
        // The up-tier flag shows the UpTier modal once and is then cleared.
        if(UserManager.isUpTier)
        {
            ModalMgr.Load("UpTier");
            UserManager.isUpTier = false;
        }
    }

    private IEnumerator LoadTierIcon(string iconPath)
    {
        // A null path clears the icon instead of loading one.
        if(iconPath != null)
        {
            yield return loader.Load(iconPath, true);

            Texture2D texture = AssetLoader.getResource<Texture2D>(iconPath);
            iconTier.mainTexture = texture;
        }
        else
        {
            iconTier.mainTexture = null;
        }
    }

    public void OnEnable()
    {
        switch (RankManager.RankType)
        {
            case 0:
                title.text = TextPool.GetConcept(79);
                Tier tier = GameData.instance.GetTierByScore(UserManager.RankPoint);
                note.text = tier.name;
                string tiermsg = (UserManager.RankPoint - tier.score) + " / " + (tier.score - GameData.instance.GetTierScore(tier.id - 1));
                score.text = string.Empty;
                remain.gameObject.SetActive(false);
                remain.text =  string.Empty;
                RenderTierTexture(tier);

                iconTier.mainTexture = null;

                rankTitle.SetActive(true);
                matchTitle.SetActive(false);

			break;
            case 2:
                // The type 2 header is drawn by OnMatchStatus, which also runs on every
                // MatchManager.DetailChanged while the window is enabled.
                OnMatchStatus();
                break;
        }
        
        RankManager.onSynRankTeamInfo += onRankChanged;
        WindowMgr.onWindowChanged += onWindowChanged;

        MatchManager.DetailChanged += OnMatchStatus;

		MainUI.mainUI.SetToolbarEnableStates(false,false);
    }

    private void OnMatchStatus()
    {
        // Ignores detail changes unless the team type is 2.
        if (RankManager.RankType == 2)
        {
            title.text = TextPool.GetConcept(87);
            note.text = string.Empty;
            score.text = string.Empty;
            remain.gameObject.SetActive(true);
            remain.text = TextPool.Get(561, FightManager.MatchRemain);

            rankTitle.SetActive(false);
            matchTitle.SetActive(true);

            iconTier.mainTexture = null;
        }
    }

    public override void OnDisable()
    {
        base.OnDisable();

        RankManager.onSynRankTeamInfo -= onRankChanged;
        WindowMgr.onWindowChanged -= onWindowChanged;

        MatchManager.DetailChanged -= OnMatchStatus;

        // Turns back on the toolbar that OnEnable turned off.
        MainUI.mainUI.SetToolbarEnableStates(true,false);
        foreach (QualifyingMember m in itemSlots)
        {
            m.gameObject.SetActive(false);
        }

        isQuickJoin = false;

        iconTier.mainTexture = null;
    }

	void onWindowChanged(Window window)
	{
        // Any window change while this window is enabled drops the team. Room and rank state are
        // reset, and an open RankMatchDialog is hidden.
        CurrentRoom.Reset();              
        RankManager.Clear();
		RankMatchDialog dialog = DialogMgr.currentDialog as RankMatchDialog;
		if(dialog!=null)
            DialogMgr.Hide(dialog, false);
	}
}
