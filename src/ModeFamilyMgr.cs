/*
 * List of game mode families. Each item shows its family name, and the manager swaps the selected
 * item's sprite between its normal and selected names. After the base list renders, a default is
 * chosen: Families[1] for online games, or for offline play the family matching the stored game
 * mode and equip limit, selected only if one is found.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using com.syvanex.data;
using UnityEngine;
using Object = UnityEngine.Object;

public class ModeFamilyItem : BaseListItem<GameModeFamily>
{
    public UISprite sprite;
    public UILabel label;

    public string spriteNormal;
    public string spriteSelect;

    protected override IEnumerator RenderTask()
    {
        label.text = data.name;
        yield break;
    }
}

public class ModeFamilyMgr : ListComponent<GameModeFamily>
{
    protected ModeFamilyItem lastSelected;

    public override void Awake()
    {
        base.Awake();
        // Sets skipAnim and hooks item selection right after base setup, before any render.
        skipAnim = true;
        onItemSelected += OnItemSelected;
    }
    
    private void OnItemSelected(BaseListItem<GameModeFamily> item)
    {
        // Reselecting the current item does nothing; otherwise the previous item is restored to
        // its normal sprite.
        if (lastSelected != item)
        {
            if (lastSelected != null)
            {
                lastSelected.sprite.spriteName = lastSelected.spriteNormal;
            }
            
            // Items must be ModeFamilyItem instances, since the cast result is used without a null
            // check.
            lastSelected = item as ModeFamilyItem;
            lastSelected.sprite.spriteName = lastSelected.spriteSelect;
        }
    }

    public override IEnumerator RenderTask()
    {
        yield return StartCoroutine(base.RenderTask());
        
        GameModeFamily selected = null;
        if (ModeSelectNewDialog.isOnlineGame)
        {
            selected = CsGameRuleMgr.instance.Families[1];
        }
        else
        {
            selected = CsGameRuleMgr.instance.Find(OfflineData.GameMode, OfflineData.EquipLimit, false);
        }
        if (selected != null)
        {
            // Selecting here runs OnItemSelected, so the default item also gets its selected
            // sprite.
            SetSelectedItem(selected);
        }
    }
}
