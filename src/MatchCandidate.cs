/*
 * A form that gathers candidate members for the player's match team. The team name and rule text
 * are set once in Awake. Slots are redrawn from MatchManager.CandicateMember whenever
 * CandicateChanged fires while the form is enabled. Clicking an empty slot opens the invite
 * dialog. Send calls ApplyCandicate and hides the form. Disabling empties the candidate collection
 * and every slot.
 */
using UnityEngine;


public class MatchCandidate : CloseForm {

    public UILabel Name;
    public UILabel Rule;
    public MatchCommonMember[] members;
    public GameObject send;

    public override void Awake() {
        base.Awake();
        UIEventListener.Get(send).onClick += OnSend;
        for (int i = 0; i < members.Length; i++) {
            UIEventListener.Get(members[i].gameObject).onClick += OnMember;
        }

        Name.text = MatchManager.ExtendName;
        Rule.text = TextPool.Get(30018);
    }

    public override void OnEnable() {
        base.OnEnable();
        MatchManager.CandicateChanged += OnCandicateChanged;
    }

    public override void OnDisable() {
        base.OnDisable();
        MatchManager.CandicateChanged -= OnCandicateChanged;
        MatchManager.CandicateMember.Clear();

        for (int i = 0; i < members.Length; i++) {
            members[i].Clear();
        }
    }

    private void OnSend(GameObject go) {
        MatchManager.ApplyCandicate();
        FormMgr.Hide(this);
    }

    private void OnMember(GameObject go) {
        var member = go.GetComponent<MatchCommonMember>();
        if (member != null) {
            // Occupied slots ignore clicks. An empty slot has RoleId -1, which fails this test and
            // so falls through to the invite dialog.
            if (member.RoleId > 0) {
                return;
            }
            GiftPersonDialog.Show(GiftPersonDialog.Style.Invite_Match_Candidate);
        }
    }

    private void OnCandicateChanged() {
        var queue = MatchManager.CandicateMember;
        int idx = 0;
        foreach (var item in queue) {
            members[idx++].Render(item);
        }

        // Slots after the last candidate are cleared, so stale entries from a larger earlier list
        // disappear.
        while (idx < members.Length) {
            members[idx++].Clear();
        }
    }
}
