/*
 * Mailbox shown as a full window. Rendering requests the mail list, and the MailListGain reply
 * fills the list and the n/100 counter. Selecting a mail requests its detail and opens the
 * MailDetail modal. Claim-all sends one attachment request per listed mail and drops each row at
 * once, while MailAttached removes the row with the matching id and refreshes the counter.
 */
using System.Collections;
using com.syvanex.mail;
using UnityEngine;

public class MailBoxWindow : Window
{
    public MailListMgr mails;
    public UILabel mailnum;


    public GameObject getAll;

	public override void Awake()
	{
		base.Awake();
        UIEventListener.Get(getAll).onClick += OnGetAll;
        mails.onItemSelected += OnMailSelected;
        mails.autoSelectFirst = false;
	}

    void OnGetAll(GameObject go)
    {
        foreach (var mail in MailManager.maillist)
        {
            GsServer.Instance.Send(new CsGetMailAttach(mail.mailid));
            mails.Remove(mail);
        }
    }

    void OnMailSelected(BaseListItem<MailSummuryInfo> item)
    {
        if (mails.selectedItem != null)
        {
            MailManager.RequestDetail(mails.selectedData);
            ModalMgr.Load("MailDetail");
        }
    }

    protected override IEnumerator RenderTask()
    {
        MailManager.RequestList();                
        yield break;
    }

    public void OnEnable()
	{
        // Shows the count of the list MailManager already holds; OnMailListGain updates it when a
        // new list arrives.
        mailnum.text = MailNum(MailManager.maillist.Count);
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
        mailnum.text = MailNum(MailManager.maillist.Count);
    }

    void OnMailAttached(int mailid)
    {
        mailnum.text = MailNum(MailManager.maillist.Count);
        BetterList<BaseListItem<MailSummuryInfo>> items = mails.GetListItems();

        for (int i = 0; i < items.size; ++i)
        {
            if (items[i].data.mailid == mailid)
            {
                // Only the first row with that mail id is removed.
                mails.Remove(items[i].data);
                break;
            }
        }
    }

    string MailNum(int val)
    {
        // The counter is shown against a fixed 100, for example 37/100.
        return string.Format("{0}/100", val);
    }
}
