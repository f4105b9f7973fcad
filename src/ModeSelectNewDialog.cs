/*
 * A two-level dialog for picking a game mode. The static isOnlineGame flag picks either the online
 * or the offline family list. Picking a family builds a list of plain modes followed by special
 * rules, and picking a mode passes its mode id and special id to Selected. Callers set the flag
 * before loading the dialog and assign Selected after. After one pick the callback is cleared and
 * the dialog hides itself, and while the dialog is enabled, a click on the dimmed background
 * closes it.
 */
using System;
using System.Collections.Generic;
using com.syvanex.data;

public class ModeSelectNewDialog : Dialog
{
	public ModeFamilyMgr familyMgr;

	public ModeListMgr listMgr;

	public Action<int, int> Selected;

	public static bool isOnlineGame;

	public override void Awake()
	{
		familyMgr.onItemSelected += OnFamilySelected;
		listMgr.onItemSelected += OnModeSelected;
	}

	public void OnShowDialog()
	{
		if (isOnlineGame)
		{
			// The online list comes from every value in the Families map, while offline mode uses
			// the separate OfflineFamilies collection.
			familyMgr.SetDataSouce(CsGameRuleMgr.instance.Families.Values);
		}
		else
		{
			familyMgr.SetDataSouce(CsGameRuleMgr.instance.OfflineFamilies);
		}

		base.StartCoroutine(familyMgr.RenderTask());
	}

	public override void OnEnable()
	{
		base.OnEnable();
		UIDimmer.instance.backgroundClickedDelegate = onClose;
	}

	public override void OnDisable()
	{
		base.OnDisable();
		UIDimmer.instance.backgroundClickedDelegate = null;
	}
	
	void OnFamilySelected(BaseListItem<GameModeFamily> item)
	{
		GameModeFamily family = item.data;

		LinkedList<ModeListData> dataSouce = new LinkedList<ModeListData>();
		if (isOnlineGame)
		{
			foreach (int modeid in family.mode)
			{
				dataSouce.AddLast(new ModeListData { modeid = modeid });
			}

			foreach (int specialid in family.special)
			{
				// Special rules are stored as mode id 1 plus the rule id, which is the pair the
				// list item checks to show a rule name instead of a mode name.
				dataSouce.AddLast(new ModeListData { modeid = 1, specialid = specialid });
			}
		}
		else
		{
			foreach (int modeid in family.mode_offline)
			{
				dataSouce.AddLast(new ModeListData { modeid = modeid });
			}

			foreach (int specialid in family.special_offline)
			{
				dataSouce.AddLast(new ModeListData { modeid = 1, specialid = specialid });
			}
		}
		listMgr.SetDataSouce(dataSouce);
		base.StartCoroutine(listMgr.RenderTask());
	}
	
	private void OnModeSelected(BaseListItem<ModeListData> item)
	{
		// Selected is read from the list's current selection, not from the item passed in, and is
		// skipped when nothing is selected; the dialog still closes.
		if (Selected != null && listMgr.selectedItem != null)
		{
			Selected(listMgr.selectedItem.data.modeid, listMgr.selectedItem.data.specialid);
		}
		Selected = null;
		DialogMgr.Hide(this, false);
	}

}
