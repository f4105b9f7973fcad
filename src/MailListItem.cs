/*
 * Mail list row showing an icon by mail type, the title, the sender, the time left until the
 * mail's end time, and an attachment count that is visible only when there are attachments.
 */
using System.Collections;
using com.syvanex.mail;
using System.Xml.Serialization;
using UnityEngine;

public class MailListItem : BaseListItem<MailSummuryInfo>
{
    protected const string Mail = "Icon_Message";
    protected const string ItemMail = "Icon_Attached";
    protected const string Message = "Icon_Message";
    public UISprite icon;
    public UILabel title;
    public UILabel sender;
    public UILabel date;
    public GameObject attachs;
    public UILabel attach_num;

    protected override IEnumerator RenderTask()
    {
        // Only type 2 gets the attachment icon. Types 1 and 3 and any other value all use the same
        // sprite, because Mail and Message hold the same name.
        switch (data.mailtype)
        {
            case 1:
                icon.spriteName = Mail;
                break;
            case 2:
                icon.spriteName = ItemMail;
                break;
            case 3:
                icon.spriteName = Message;
                break;
            default:
                icon.spriteName = Message;
                break;
        }
        title.text = data.title;
        sender.text = data.sender;
        date.text = TextPool.Get(729, ActivityManager.FormatLeftTime(data.endtime));
        attachs.SetActive(data.attachnum > 0);
        attach_num.text = string.Format("x{0}", data.attachnum);

        yield break;
    }
}
