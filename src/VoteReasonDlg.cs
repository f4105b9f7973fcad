/*
 * Dialog offering kick-vote reasons for the player whose id was placed in the static Roleid. Vote
 * button k is labelled with concept text 12001 + k and sends that same id as the reason. Roleid
 * returns to -1 when the dialog is disabled.
 */
using UnityEngine;

public class VoteReasonDlg : Dialog {
	public static int Roleid = -1;

    public GameObject close;
    public GameObject[] votes;
    public UILabel[] reasons;

	public override void Awake() {
		UIEventListener.Get(close.gameObject).onClick += OnClose;
        for (int k = 0; k < votes.Length; k++) {
            UIEventListener.Get(votes[k]).onClick += OnVote;
            // reasons is indexed with the votes index, so it must be at least as long as votes.
            reasons[k].text = TextPool.GetConcept(12001 + k);
        }
	}

    public override void OnEnable() {
        base.OnEnable();
        if (null != GameOption.Instance) {
            // Hides the game options panel, when one exists, as this dialog opens.
            GameOption.Instance.Hide();
        }
    }

	public override void OnDisable() {
		base.OnDisable();
		Roleid = -1;
	}

	void OnClose(GameObject go) {
		DialogMgr.Hide(this);
	}

	void OnVote(GameObject go) {
        for (int k = 0; k < votes.Length; k++) {
            if (go == votes[k]) {
                // The clicked object is matched against the vote buttons, and its index becomes
                // the reason id.
                VoteManager.VoteKickout(Roleid, 12001 + k);
                break;
            }
        }
        DialogMgr.Hide(this);
	}
}
