/*
 * Dialog around the recharge panel on the same object; its check button closes the dialog.
 */
using UnityEngine;

public class RechargeNonstopDlg : Dialog
{
    private RechargeNonstopPanel panel;

    public override void Awake()
    {
        panel = gameObject.GetComponent<RechargeNonstopPanel>();
        UIEventListener.Get(panel.check.gameObject).onClick += OnCheck;
    }

    private void OnCheck(GameObject go)
    {
        DialogMgr.Hide(this);
    }    
}
