/*
 * Drives the pre-battle screen where the player picks an equipment set and a role before entering.
 * Render restarts the prepare countdown and sizes the equipment carousel to two sets per page and
 * the role carousel to the available actors. It then activates the remembered positions, and the
 * carousels call onEquipTabChanged and onRoleTabChanged, which start coroutines to render the page
 * and load the role portrait. IsRendering is cleared by whichever of the two coroutines finishes
 * second, each checking the other's flag. The chosen role is committed only when the player
 * enters.
 */
using System.Collections;

using com.syvanex.equip;
using com.syvanex.data;

using client;

using UnityEngine;

public class BattleEquip : Window
{
	public DynamicListCarousel	equipCarousel;
	public DynamicListCarousel	roleCarousel;
    public Countdown countDown;
	public UIButton				enterButton;

	BattleEquipItemSlot       curItemSlot;
	/// <summary>
	/// Actor ids offered on the role carousel; fetched once in Render and kept for later renders.
	/// </summary>
	BetterList<int>           availActors;

	/// <summary>
	/// Page currently shown; selectEquip is the slot on that page (0 or 1) to restore when it
	/// renders again.
	/// </summary>
	int       equipTab          = 0;
	int       selectEquip       = 0;
	
	bool      equipRendered     = false;
	bool      roleRendered      = false;

    /// <summary>
    /// roleIndex is the committed choice and tmpRoleIndex follows the carousel until OnEnterGame
    /// copies it over; -1 means not yet resolved.
    /// </summary>
    int       roleIndex         = -1;
    int       tmpRoleIndex      = -1;

	public override void Awake() {		
		base.Awake();

		UIEventListener.Get(enterButton.gameObject).onClick += OnEnterGame;

		// equipment
		equipCarousel.onActivePosition += this.onEquipTabChanged;
		// Runs before a page becomes active so its slots get their tab numbers, which onEquipPick
		// relies on.
		equipCarousel.onPreActivate += onPreActivateEquip;
		
		// role
		roleCarousel.onActivePosition += this.onRoleTabChanged;

        // Every slot on every carousel page reports its clicks to onEquipPick.
        foreach (var go in equipCarousel.items)
		{
			var item = go.GetComponent<BattleEquipCarouselItem>();
			foreach (var slot in item.itemSlot)
			{
				UIEventListener.Get(slot.gameObject).onClick += onEquipPick;
			}
		}
	}

	public override void OnDestroy()
	{
		base.OnDestroy();
	}

	void onEquipTabChanged(GameObject previous, GameObject selectedItem, int position)
	{
		// Moving to another page resets the remembered slot to the first one; re-activating the
		// same page keeps it.
		if(equipTab != position)
		{
			selectEquip = 0;
			equipTab = position;
		}

		StartCoroutine(RenderEquipTab(selectedItem, position));
	}

	IEnumerator RenderEquipTab(GameObject selectedItem, int position)
	{
		var item = selectedItem.GetComponent<BattleEquipCarouselItem>();
		// A page with no slots ends here without marking the equipment as rendered.
		if(item.itemSlot.Length == 0)
		{
			yield break;
		}

		yield return StartCoroutine(item.Render(position));

		if(item.itemSlot.Length <= selectEquip)
		{
			selectEquip = 0;
		}
		// Re-selects the remembered slot so the highlight and the picked equipment follow the
		// page.
		onEquipPick(item.itemSlot[selectEquip].gameObject);

		equipRendered = true;
		if(roleRendered)
		{
			IsRendering = false;
		}
	}
	
	void onPreActivateEquip(GameObject selectedItem, int tab) {
		var item = selectedItem.GetComponent<BattleEquipCarouselItem>();
		// Page n holds sets 2n and 2n+1. For example, with 5 sets page 2 gets tab 4, and its
		// second slot gets -1 and is hidden because 5 is not greater than 2*2+1 = 5.
		item.itemSlot[0].tab = tab * 2; 
		if (EquipManager.EquipCount > tab * 2 + 1)
		{
			item.itemSlot[1].tab = tab * 2 + 1;
			item.itemSlot[1].gameObject.SetActive(true);
		}
		else
		{
			item.itemSlot[1].tab = -1;
			item.itemSlot[1].gameObject.SetActive(false);
		}
	}
	
	void onRoleTabChanged(GameObject previous, GameObject selectedItem, int position)
	{
		UITexture icon = selectedItem.GetComponent<UITexture>();
		// Drops the portrait from the item that was active before.
		if(null != previous)
		{
			UITexture pIcon = previous.GetComponent<UITexture>();
			pIcon.mainTexture = null;
		}

        tmpRoleIndex = position;
		// The position stays provisional until OnEnterGame commits it.
		StartCoroutine(LoadActor(icon, availActors[position]));
	}

	public void onEquipPick(GameObject sender)
	{
		var select = sender.GetComponent<BattleEquipItemSlot>();
		// Ignores re-clicks on the current slot and clicks on hidden slots, whose tab is -1.
		if(curItemSlot == select || select.tab < 0)
		{
			return;
		}
		
		if (curItemSlot != null)
		{
			curItemSlot.ActiveHighlight(false);
		}

		curItemSlot = select;
		// Records which slot of the page to restore (even tabs give 0, odd tabs give 1).
		selectEquip = select.tab % 2;
		curItemSlot.ActiveHighlight(true);
        if(null != GameUIFacade.onPickEquip)
        {
            GameUIFacade.onPickEquip(select.tab);
        }
	}

    void onCountDownPrepare(GameEvent evt) {
        countDown.StopJob();
        countDown.time = ((client.CountDown)evt.data).duration;
        countDown.StartJob();
    }

	void OnEnterGame(GameObject go)
	{
		if(null != GameUIFacade.onEnter)
		{
            // The role is committed only when an enter handler exists.
            roleIndex = tmpRoleIndex;
			GameUIFacade.onEnter(); 
		}
	}

	public override IEnumerator Render()
	{
		IsRendering = true;

        countDown.StopJob();
        countDown.time = Status.PrepareRemainTime;
        countDown.StartJob();
		
		// Rounds up so an odd last set still gets a page: 5 sets make 3 pages.
		equipCarousel.SetItemCount ((EquipManager.EquipCount + 1) / 2);
		equipCarousel.SetActivePosition (equipTab, true);
		
		// Single modes use a fixed side value instead of the hero's side.
		if(null == availActors)
		{
			int side = client.DataPool.HeroSide;
			if(Judger.IsSingle(client.DataPool.GameMode))
			{
				side = 4;
			}

			availActors = EquipManager.getAvailActor (side);
		}

        // On first render, starts the role carousel at the hero's current actor; if that actor is
        // not in the list, roleIndex stays -1.
        if (-1 == roleIndex)
        {
            int roleid = EquipManager.GetActorid(client.DataPool.HeroSide);
            for (int i = 0; i < availActors.size; ++i)
            {
                if (availActors [i] == roleid)
                {
                    roleIndex = i;
                    break;
                }
            }
        }

        tmpRoleIndex = roleIndex;

		roleCarousel.SetItemCount (availActors.size);
        roleCarousel.SetActivePosition (roleIndex, true);

        yield break;
	}
	
	IEnumerator LoadActor(UITexture icon, int actorid)
	{
        // Reports the actor to the facade before the portrait loads.
        if(null != GameUIFacade.onActor)
        {
            GameUIFacade.onActor(actorid); 
        }

        var data = CsRoleMgr.instance.GetRoleById(actorid);
		
		string texture1 = CsRoleMgr.instance.GetFullBodyPath(data);
		// A role without a full-body path gets no portrait and does not set roleRendered.
		if(null == texture1)
		{
			yield break;
		}

		AssetLoader	assetLoader	= WindowMgr.current.loader;
		yield return assetLoader.Load(texture1, true);
		
		var tex1 = AssetLoader.getResource<UnityEngine.Texture2D>(texture1);
		icon.mainTexture = tex1;
		icon.transform.localPosition = new UnityEngine.Vector3(data.offsetX - 36, 0, 0);
		icon.uvRect = new UnityEngine.Rect(0.0f, 0.0f, 1.0f, 1.0f);
		
		roleRendered = true;
		if(equipRendered)
		{
			IsRendering = false;
		}
	}

    public override void OnDisable()
    {
        base.OnDisable();
        // Dropping the selection lets the next open pick and highlight a slot again through
        // onEquipPick.
        if (curItemSlot != null)
        {
            curItemSlot.ActiveHighlight(false);
            curItemSlot = null;
        }
    }

}
