/*
 * Renders one equipment set into a slot: each picker shows the item that the set maps to its
 * position, and the set's score and one-based index go into labels. ActiveHighlight keeps at most
 * one slot lit across all instances through shared static fields, so lighting one slot switches
 * off the previous one.
 */
using System.Collections;
using UnityEngine;

using com.syvanex.equip;
using com.syvanex.data;

public class BattleEquipItemSlot : MonoBehaviour
{
	public BattleEquipPicker[] equipPickers;
	public UILabel score;
	public UILabel indexLabel;
	public GameObject highlight;

	private UISprite pattern;

    /// <summary>
    /// Shared by every slot: the pattern and highlight of the one slot currently lit.
    /// </summary>
    static UISprite gPattern;
    static GameObject gHighlight = null;

    /// <summary>
    /// Equipment set shown here; -1 marks a slot that the click handlers treat as empty.
    /// </summary>
    public int tab = -1;

	public void Awake()
	{
		// The Pattern child is optional; without it only the highlight object toggles.
		Transform child = this.transform.FindChild("Pattern");
		if(null != child)
		{
			pattern = child.GetComponent<UISprite>();
		}
	}

	public IEnumerator Render(int tab)
	{
		this.tab = tab;
		Equip equipGroup = EquipManager.GetEquip(tab);
		for(int i = 0; i < equipPickers.Length; ++i)
		{
            int pos = equipPickers[i].position;
            int itemId;
            // A position the set does not fill clears its picker.
            if (equipGroup.equipmap.TryGetValue(pos, out itemId))
			{
                Item item = GameData.instance.getItem(itemId);
                if(null == item)
                {
                    // Items missing from the game data are skipped, leaving that picker empty.
                    equipPickers[i].OnDisable();
                    continue;
                }
                equipPickers[i].SetDataSource(item);
                // Pickers render one after another, each waiting for the previous one to finish.
                yield return StartCoroutine(equipPickers[i].Render());
			}
			else
			{
				equipPickers[i].OnDisable();
			}
		}

		EquipManager.EquipScore equipScore = EquipManager.getEquipScore(tab);
		score.text = equipScore.score.ToString();
		// Shown one-based, so tab 0 appears as 1.
		indexLabel.text = (tab + 1).ToString();
	}

	public void OnDisable()
	{
		if(null != score)
		{
			score.text = string.Empty;
		}

		if(null != indexLabel)
		{
			indexLabel.text = string.Empty;
		}
	}

	public void ActiveHighlight(bool isactive)
	{
		highlight.SetActive(isactive);
        if(null != pattern)
        {
            pattern.color = isactive ? Color.black : Color.white;
        }

        if(isactive)
        {
            // Switches off the previously lit slot if it is a different one.
            if(null != gHighlight && gHighlight != highlight)
            {
                gHighlight.SetActive(false);
            }
            if(null != gPattern && gPattern != pattern)
            {
                gPattern.color = Color.white;
            }
            gHighlight = highlight;
            gPattern = pattern;
        }
        else if(gHighlight == highlight)
        {
            // The shared record is cleared only when the slot being switched off is the lit one,
            // so switching off any other slot leaves it intact.
            gHighlight = null;
            gPattern = null;
        }
	}
}
