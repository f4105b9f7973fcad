/*
 * Caches the player's mailbox and passes server replies on to UI listeners. A status sync marks
 * the cache stale, and RequestList asks the server only when the cache is stale; otherwise it
 * replays MailListGain from the cache. Reading a mail runs RequestDetail, then the detail reply
 * fills MailDetail, then RequestAttach uses that detail's id.
 */
using System.Collections.Generic;
using com.syvanex.io;
using com.syvanex.mail;

public static class MailManager {
    public static ScGetMailDetail MailDetail = null;
    public static MailSummuryInfo MailSummury = null;
    public static bool UnReads = false;

    public static readonly LinkedList<MailSummuryInfo> maillist = new LinkedList<global::com.syvanex.mail.MailSummuryInfo>();


    /// <summary>
    /// Starts true so the first RequestList always asks the server; a list reply clears it and a
    /// status sync sets it again.
    /// </summary>
    private static bool dirty = true;

    public static event System.Action MailNotify;
    public static event System.Action MailListGain;
    public static event System.Action<ScGetMailDetail> MailDetailGain;
    public static event System.Action<int/*mailid*/> MailAttached;

    public static void Initialize() {
        UnReads = false;
        dirty = true;

        MailDetail = null;
        MailSummury = null;
        maillist.Clear();
    }

    public static void Response(ScSyncMailBoxStatus status) {
        UnReads = true;
        dirty = true;
        TopRecommender.Notice(TopRecommender.Type.Mail);
        if (MailNotify != null) {
            MailNotify();
        }
    }

    public static void Response(ScGetMailList mails) {
        dirty = false;
        maillist.Clear();
        foreach (com.syvanex.mail.MailSummuryInfo mail in mails.maillist) {
            maillist.AddLast(mail);
        }
        if (MailListGain != null) {
            MailListGain();
        }
    }

    public static void Response(ScGetMailDetail detail) {
        MailDetail = detail;
        if(MailDetailGain!=null) {
            MailDetailGain(detail);
        }
    }

    public static void Response(ScGetMailAttach attach) {
        // A result of -1 stops here; any other result is treated as the id of the mail whose
        // attachment was taken.
        if (attach.result == -1)
            return;
        Callboard.Show(739);

        foreach (MailSummuryInfo mail in maillist) {
            if (mail.mailid == attach.result) {
                maillist.Remove(mail);
                break;
            }
        }

        // The unread flag follows whether any mail remains cached, so removing the only mail sets
        // it false.
        UnReads = maillist.Count > 0;

        if (MailAttached != null) {
            MailAttached(attach.result);
        }

        MailSummury = null;
        MailDetail = null;
    }


    public static void RequestList() {
        if (dirty) {
            GsServer.Instance.Send(new CsGetMailList());
        } else if (MailListGain != null) {
            MailListGain();
        }
    }

    public static void RequestDetail(MailSummuryInfo summury) {
        // Cleared before sending so RequestAttach returns false until the matching detail reply
        // arrives.
        MailDetail = null;
        MailSummury = summury;

        GsServer.Instance.Send(new CsGetMailDetail(summury.mailid));
    }
    public static bool RequestAttach() {
        if(MailDetail!=null) {
            GsServer.Instance.Send(new CsGetMailAttach(MailDetail.mailid));
            return true;
        }
        return false;
    }
}
