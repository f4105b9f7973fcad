/*
 * When enabled, this dialog reads MatchManager.CurrentRecord. It writes a rank text into the
 * record label and fills the member name slots in order, then blanks every slot past the last
 * rendered name.
 */
using System.Runtime.CompilerServices;

using UnityEngine;


public class HallOfMembers : CloseDialog {

    public UILabel record;
    public Memeber[] members;

    public override void OnEnable() {
        base.OnEnable();
        var record = MatchManager.CurrentRecord;

        this.record.text = TextPool.Get(762, record.ranknum);
        int idx = 0;
        // The loop stops at the smaller of member count and slot count. For example, 6 members and
        // 4 slots render 4 names and then break.
        var max = Mathf.Min(record.member.Count, members.Length);
        foreach (var member in record.member) {
            members[idx++].Render(member);
            if (idx >= max)
                break;
        }
        while (idx < members.Length) {
            members[idx++].Render(string.Empty);
        }
    }

    [System.Serializable]
    public class Memeber {
        public GameObject obj;
        public UILabel name;

        public void Render(string n) {
            name.text = n;
        }
    }
}
