/*
 * MatchMember is one team slot, empty when its RoleId is 0 and filled by Render from a
 * LeagueMemberInfo, which shows the name and online text. MatchMembers clears all its slots at
 * Awake. A click on a filled slot opens that player's view. A click on an empty slot sends an
 * invite if the local user is hero captain, and otherwise shows a notice.
 */
using UnityEngine;
using com.syvanex.society;

public class MatchMember : MonoBehaviour
{
    public GameObject Empty;
    public UILabel Name;
    public UILabel State;

    public int RoleId { get; set; }

    public void Clear()
    {
        RoleId = 0;
        Name.text = string.Empty;
        State.text = string.Empty;
        Empty.SetActive(true);
        Name.gameObject.SetActive(false);
        State.gameObject.SetActive(false);
    }

    public void Render(LeagueMemberInfo info)
    {
        Empty.SetActive(false);
        RoleId = info.id;
        Name.text = info.name;
        // An isonline of 0 picks text 107; any other value picks 108.
        State.text = TextPool.Get(info.isonline == 0 ? 107 : 108);
        Name.gameObject.SetActive(true);
        State.gameObject.SetActive(true);
    }
}
public class MatchMembers : MonoBehaviour
{
    public MatchMember[] members;

    protected void Awake()
    {
        foreach (MatchMember member in members)
        {
            member.Clear();
            UIEventListener.Get(member.gameObject).onClick += OnMemberClick;
        }
    }

    void OnMemberClick(GameObject go)
    {
        MatchMember member = go.GetComponent<MatchMember>();
        if (member != null)
        {
            // A positive RoleId marks a filled slot; Clear resets it to 0.
            if (member.RoleId > 0)
            {
                ViewManager.View(member.RoleId);
            }
            else if (MatchManager.IsHeroCaptain)
            {
                GiftPersonDialog.Show(GiftPersonDialog.Style.Invite_Match_Team);
            }
            else
            {
                Callboard.Show(30064);
            }
        }
    }
}
