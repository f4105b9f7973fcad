/*
 * Dialog whose child named Button, if it exists, closes the dialog and opens the recharge window.
 */
using UnityEngine;
using com.syvanex.data;

public class RechargeRewardDialog : Dialog {

    public RechargeRewardDialog()
    {
    }


    public override void Awake()
    {
        base.Awake();
        Transform button = base.transform.FindChild("Button");
        if (null != button)
            UIEventListener.Get(button.gameObject).onClick += onButton;
    }

    private void onButton(GameObject go)
    {
        DialogMgr.Hide(this);
        WindowMgr.LoadWindow("RechargeWindow");
    }
}
