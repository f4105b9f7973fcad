/*
 * Modal showing one mail. OnEnable fills the title and sender from MailManager.MailSummury and
 * renders whatever detail is already held, and OnMailDetailGain renders again when the detail
 * arrives. Render picks the panel with or without attachments and turns escaped line breaks into
 * real ones. Close and confirm both try to claim attachments: the modal hides at once if no claim
 * was started, or later when MailAttached reports the claim done.
 */
using System.Text;
using com.syvanex.mail;
using UnityEngine;
using com.syvanex.data;

public class MailDetailModal : BaseModal
{
    public UILabel title;
    public UILabel from;
    public GameObject close;
    public GameObject confirm;
    public GameObject withAttachment;
    public DraggableLabel content_with;
    public MailAttachmentCarousel carousel;
    public GameObject withoutAttachment;
    public DraggableLabel content_without;

    /// <summary>
    /// Stops the carousel from being rebuilt when the detail is rendered again; reset on disable so
    /// the next mail builds its own.
    /// </summary>
    bool carouselRendered = false;

    public override void Awake()
    {
        base.Awake();
        UIEventListener.Get(close).onClick += OnConfirm;
        UIEventListener.Get(confirm).onClick += OnConfirm;
    }

    void OnConfirm(GameObject go)
    {
        if (!MailManager.RequestAttach())
        {            
            ModalMgr.Hide(this);
        }
    }

    public override void OnEnable()
    {
        base.OnEnable();
        // MailManager.MailSummury must be set before the modal is enabled, because it is read here
        // without a null check.
        title.text = MailManager.MailSummury.title;
        from.text = TextPool.Get(730, MailManager.MailSummury.sender);
        Render(MailManager.MailDetail);
        MailManager.MailDetailGain += OnMailDetailGain;
        MailManager.MailAttached += OnMailAttached;
    }

    public override void OnDisable()
    {
        base.OnDisable();       
        carouselRendered = false;
        MailManager.MailDetail = null;
        MailManager.MailDetailGain -= OnMailDetailGain;
        MailManager.MailAttached -= OnMailAttached;
    }

    void OnMailDetailGain(ScGetMailDetail detail)
    {
        Render(detail);
    }

    void OnMailAttached(int mailid)
    {
        ModalMgr.Hide(this);
    }

    void Render(ScGetMailDetail detail)
    {
        if (detail != null)
        {
            StringBuilder formater = new StringBuilder(detail.content);
            if (detail.attachlist.Count > 0)
            {
                withAttachment.SetActive(true);
                withoutAttachment.SetActive(false);
                // Turns each two-character backslash-n sequence in the content into a real line
                // break.
                content_with.SetContent(formater.Replace("\\n", "\n").ToString());
                content_without.SetContent(string.Empty);
                if (!carouselRendered)
                {
                    carouselRendered = true;
                    StartCoroutine(carousel.Render());
                }
            }
            else
            {

                withoutAttachment.SetActive(true);
                withAttachment.SetActive(false);
                content_without.SetContent(formater.Replace("\\n", "\n").ToString());
                content_with.SetContent(string.Empty);
            }
        }
        else
        {
            // With no detail yet, both panels stay hidden until OnMailDetailGain renders one.
            withAttachment.SetActive(false);
            withoutAttachment.SetActive(false);
        }
    }
}
