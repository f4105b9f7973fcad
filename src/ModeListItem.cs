/*
 * Shows one mode list entry: mode id 1 with a positive special id shows that special rule's name
 * if the rule is found; otherwise it shows the mode's name and turns on the new marker when
 * newMode is above 0.
 */
using com.syvanex.data;
using System.Collections;

public class ModeListItem : BaseListItem<ModeListData>
{
	public UILabel text;

	public UnityEngine.GameObject newed;

	protected override IEnumerator RenderTask()
	{
		if (data.modeid == 1 && data.specialid > 0)
		{
			SpecialRule rule = CsGameRuleMgr.instance.GetSpecialRule(data.specialid);
			if (rule != null)
			{
				text.text = rule.name;
				yield break;
			}
		}
		GameMode mode = CsGameRuleMgr.instance.getMode(data.modeid);
		if (mode != null)
		{
			text.text = mode.name;
			newed.SetActive(mode.newMode > 0);
		}
	}
}
