/*
 * Window listing the player's friends, with an online/total count and a flag on the friend-request
 * button. While enabled it listens to FriendManager events: added friends are appended, removed
 * ones dropped, changed ones redrawn, and request changes refresh the flag. RenderTask fills the
 * whole list. OnDisable detaches every handler and clears the flag.
 */
using System.Collections;
using System.Collections.Generic;
using com.syvanex.friend;
using UnityEngine;
using com.syvanex.society;

public class FriendWindow : Window
{
    public UILabel online;
    public FriendListMgr list;
    public ParticleSystemController friendRequestParticleSystemController;
    public GameObject friendRequestBtn;
    FlagHolder friendFlag;
    public override void Awake()
    {
        base.Awake();
        list = NGUITools.GetInChild<FriendListMgr>(this.gameObject);
        friendFlag = friendRequestBtn.GetComponent<FlagHolder>();
    }

    public void OnEnable()
    {
        FriendManager.onFriendListChanged += onFriendListChanged;
        FriendManager.onFriendInfoChanged += onFriendInfoChanged;
        FriendManager.onRequestListChanged += onRequestChanged;
        BaseDimmer.dimmerShow += onDimmerShow;
    }

    void onDimmerShow(bool v)
    {
    }

    void onRequestChanged(FriendStatus status, bool isadded)
    {
        FlagHolder.Changed(friendFlag, FriendManager.HasRequest);
    }

    protected override IEnumerator RenderTask()
    {
        FlagHolder.Changed(friendFlag, FriendManager.HasRequest);

        List<FriendStatus> friends = FriendManager.getFriends();
        list.SetDataSouce(friends);

        // The label reads online/total, for example 3/12 for three online out of twelve friends.
        online.text = string.Format("{0}/{1}", FriendManager.onlineFriendCount, friends.Count);
        yield return StartCoroutine(list.RenderTask());
    }



    void onFriendListChanged(FriendStatus friendStatus, bool isAdded)
    {
        if (isAdded)
        {
            StartCoroutine(friendAddedTask(friendStatus));
        }
        else
        {
            list.Remove(friendStatus);
        }
        online.text = string.Format("{0}/{1}", FriendManager.onlineFriendCount, FriendManager.FriendCount);
    }

    void onFriendInfoChanged(FriendStatus friendstatus)
    {
        list.ForceUpdate(friendstatus);
        online.text = string.Format("{0}/{1}", FriendManager.onlineFriendCount, FriendManager.FriendCount);
    }

    IEnumerator friendAddedTask(FriendStatus friendStatus)
    {
        // Marks the window as rendering and pauses ThreadSyncher only if no render was already
        // running, and undoes this only in that case, so a render already in progress keeps its
        // own state.
        var rendering = IsRendering;
        if (!rendering)
        {
            IsRendering = true;
            ThreadSyncher.Pause = true;
        }

        yield return StartCoroutine(list.AddChild(friendStatus));

        if (!rendering)
        {
            IsRendering = false;
            ThreadSyncher.Pause = false;
        }

        list.ScrollToLast();
        // Here the total comes from the list's own row count, while the other handlers use
        // FriendManager.FriendCount.
        online.text = string.Format("{0}/{1}", FriendManager.onlineFriendCount, list.dataArray.size);
    }

    public override void OnDisable()
    {
        base.OnDisable();

        BaseDimmer.dimmerShow -= onDimmerShow;

        FriendManager.onFriendListChanged -= onFriendListChanged;
        FriendManager.onFriendInfoChanged -= onFriendInfoChanged;
        FriendManager.onRequestListChanged -= onRequestChanged;

        FlagHolder.Changed(friendFlag, false);
    }

}
