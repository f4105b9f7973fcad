/*
 * List component for mail summaries that adds nothing to ListComponent.
 */
using com.syvanex.mail;

public class MailListMgr : ListComponent<MailSummuryInfo>
{

}
