/*
 * Quick-game chooser that shows the info text of the currently open AI level. Single play selects
 * that level and loads the bot room. Ranking creates a rank manager with 0 and shows the
 * qualifying window marked as a quick join. Both paths hide this dialog and clear the dialog queue
 * before switching windows.
 */
using UnityEngine;

public class QuickGameDialog : Dialog {
    public UIImageButton close;
    public UIImageButton single;
    public UIImageButton ranking;

    public UILabel label;

    public override void Awake() {
        UIEventListener.Get(close.gameObject).onClick += OnClose;
        UIEventListener.Get(single.gameObject).onClick += OnSingle;
        UIEventListener.Get(ranking.gameObject).onClick += OnRanking;
    }

    void OnClose(GameObject go) {
        DialogMgr.Hide(this);
    }

    public override void OnEnable() {
        base.OnEnable();
        // OpenID is used one-based here: an OpenID of 1 reads aiLevels[0].
        var levelconfig = RobotConfigs.Instance.aiLevels[RobotLevelData.OpenID - 1];
        label.text = levelconfig.info;
    }

    public override void OnDisable() {
        base.OnDisable();
        label.text = string.Empty;
    }

    void OnSingle(GameObject go) {
        DialogMgr.Hide(this);
        DialogMgr.ClearQueue();
        RobotLevelData.SelectLevel(RobotLevelData.OpenID);
        WindowMgr.LoadWindow("BotRoomWindow");
    }

    void OnRanking(GameObject go) {
        DialogMgr.Hide(this);
        DialogMgr.ClearQueue();
        RankManager.Create(0);
        var window = (QualifyingWindow)WindowMgr.GetWindow("QualifyingWindow");
        // The flag is set before Show, so the window already has it when it appears.
        window.isQuickJoin = true;
        WindowMgr.Show(window, true);
    }

}
