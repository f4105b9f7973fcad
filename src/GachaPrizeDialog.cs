// The "GachaPrize" dialog that GachaWindow opens after a draw: the last draw's prizes, by name.
using System.Collections.Generic;
using com.syvanex.data;
using UnityEngine;

/// <summary>
/// The prizes of the last draw (ActivityManager.GachaPrizes): each gacha entry's gold, item, or
/// its role. Closing it ends the draw (ActivityManager.CompleteGacha).
/// </summary>
public class GachaPrizeDialog : Dialog
{
	public UILabel prizes;
	public GameObject close;

	public override void Awake()
	{
		base.Awake();
		UIEventListener.Get(close).onClick += OnClose;
	}

	public override void OnEnable()
	{
		base.OnEnable();
		List<string> names = new List<string>();
		if (ActivityManager.GachaPrizes != null)
		{
			foreach (int id in ActivityManager.GachaPrizes)
			{
				string name = PrizeName(GameData.instance.GetGacha(id));
				if (!string.IsNullOrEmpty(name))
					names.Add(name);
			}
		}
		prizes.text = string.Join("\n", names.ToArray());
	}

	static string PrizeName(GemGacha gacha)
	{
		if (gacha == null)
			return null;
		if (gacha.gold > 0)
			return TextPool.GetConcept((int)ConceptID.CONCEPT_MONEY) + " x" + gacha.gold;
		if (gacha.itemId != 0)
		{
			Item item = GameData.instance.getItem(gacha.itemId);
			return item != null ? item.name : null;
		}
		com.syvanex.data.Role role = CsRoleMgr.instance.GetRoleById(gacha.roleId);
		return role != null ? role.name : null;
	}

	void OnClose(GameObject go)
	{
		DialogMgr.Hide(this);
		ActivityManager.CompleteGacha();
	}
}
