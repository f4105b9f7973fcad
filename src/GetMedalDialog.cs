using System.Collections;
using UnityEngine;
using com.syvanex.data;

/// <summary>
/// The "GetMedal" dialog: the name of the medal just won (id is set after it opens).
/// </summary>
public class GetMedalDialog : RenderableDialog
{
	[HideInInspector]
	public int id;
	public UILabel medalName;

	protected override IEnumerator RenderTask()
	{
		yield return null;
		Medal medal = CsRankMgr.instance.getMedal(id);
		medalName.text = medal != null ? medal.name : string.Empty;
	}
}
