/*
 * Mailbox dialog: OnShowDialog asks for the mail list, OnMailListGain renders it, and picking a
 * mail requests its detail and opens the MailDetail modal. A finished attachment claim removes the
 * mail held in MailManager.MailSummury from the list, and closing the dialog clears the shared
 * summary and detail.
 */
using com.syvanex.mail;
using UnityEngine;

public class MailBox : Dialog
{
    public GameObject close;
    public MailListMgr mails;

    public override void Awake()
    {        
        UIEventListener.Get(close).onClick += OnClose;
        mails.onItemSelected += OnMailSelected;
        mails.autoSelectFirst = false;
    }

    void OnClose(GameObject go)
    {
        DialogMgr.Hide(this);
    }

    void OnMailSelected(BaseListItem<MailSummuryInfo> item)
    {
        // Only an actual selection triggers the detail request and the modal.
        if (mails.selectedItem != null)
        {
            MailManager.RequestDetail(mails.selectedData);
            ModalMgr.Load("MailDetail");
        }
    }

    public override void OnEnable()
    {
        base.OnEnable();
        MailManager.MailListGain += OnMailListGain;
        MailManager.MailAttached += OnMailAttached;
    }

    public override void OnDisable()
    {     
        base.OnDisable();
        MailManager.MailSummury = null;
        MailManager.MailDetail = null;
        MailManager.MailListGain -= OnMailListGain;
        MailManager.MailAttached -= OnMailAttached;
    }

    void OnMailListGain()
    {
        mails.SetDataSouce(MailManager.maillist);
        StartCoroutine(mails.RenderTask());
    }

    void OnMailAttached(int mailid)
    {
        mails.Remove(MailManager.MailSummury);
    }

    public void OnShowDialog()
    {
        MailManager.RequestList();        
    }

}
