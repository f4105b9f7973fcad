/*
 * Guild admin dialog that fills its announcement field with the clan notice. On one platform id it
 * tells the Android delegate that the main UI is left when the dialog shows and started again when
 * it hides.
 */
using UnityEngine;

public class GuildAdmin : Dialog {
    private GuildWindow mWindow;

    public UIInput annouceInput;

    public override void OnEnable() {
        base.OnEnable();
        mWindow = WindowMgr.current as GuildWindow;
        if (mWindow == null)
        {
            enabled = false;
        }

        annouceInput.text = SocietyManager.SocietyInfo.notice;

        if (ThirdPartyDelegate.Instance.PlatForm.Equals("$huwe"))
        {
            ((AndroidDelegate)ThirdPartyDelegate.Instance).OnLeaveMainUI();
        }
    }

    public override void OnDisable()
    {
        base.OnDisable();
        if (ThirdPartyDelegate.Instance.PlatForm.Equals("$huwe"))
        {
            ((AndroidDelegate)ThirdPartyDelegate.Instance).OnStartMainUI();
        }
    }


}
