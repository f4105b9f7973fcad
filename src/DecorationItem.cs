/*
 * One decoration slot of the purchasing actor: its type fixes a slot number and a fallback title,
 * a click opens the depot filtered to that slot or a shop dialog, and RenderTask fills in the
 * title, remaining time and icon. Decorations starts RenderTask with the item id it finds for the
 * same slot number.
 */
using System.Collections;
using System.Collections.Generic;
using com.syvanex.data;
using UnityEngine;

public class DecorationItem : MonoBehaviour
{
    public enum Type
    {
        Head,
        Spine2,
        Pelvis,
        Face,
    }

    public Type type;

    public UITexture texture;
    public UILabel title;
    public UILabel remainTime;

    public void Awake()
    {
        UIEventListener.Get(gameObject).onClick += OnClicked;
    }

    /// <summary>
    /// Slot number passed to InitializeWeaponGroup on click. Decorations looks up equipped items
    /// with the same numbers, e.g. 101 for Head, so the two must stay in step.
    /// </summary>
    int Position
    {
        get
        {
            switch (type)
            {
                case Type.Head:
                    return 101;
                case Type.Face:
                    return 104;
                case Type.Spine2:
                    return 102;
                case Type.Pelvis:
                    return 103;
                default:
                    return -1;
            }
        }
    }

    string Title
    {
        get
        {
            switch (type)
            {
                case Type.Head:
                    return TextPool.GetConcept(99);
                case Type.Face:
                    return TextPool.GetConcept(100);
                case Type.Spine2:
                    return TextPool.GetConcept(101);
                case Type.Pelvis:
                    return TextPool.GetConcept(102);
                default:
                    return string.Empty;
            }
        }
    }

    /// <summary>
    /// The guards run in order and any failure ends the click: with no actor nothing happens, and
    /// camp 3 or an unowned actor shows a notice. An empty filtered depot opens GoShop with picker
    /// group 4. Otherwise the DepotWindow flags are set before LoadWindow, and nothing opens if
    /// GetWindow returns null.
    /// </summary>
    void OnClicked(GameObject go)
    {
        if (EquipManager.purchasingActor == null) return;
        if (EquipManager.purchasingActor.camp == 3)
        {
            Callboard.Show(588);
            return;
        }
        if (!EquipManager.IsOwnedActor(EquipManager.purchasingActor.id))
        {
            Callboard.Show(507);
            return;
        }
        CurrentDepot.InitializeWeaponGroup(4, Position);
        if (CurrentDepot.filteredItems.Count == 0)
        {
            CurrentPicker.instance.equipGroup = 4;
            DialogMgr.Load("GoShop");
            return;
        }
        DepotWindow win = (DepotWindow)WindowMgr.GetWindow("DepotWindow");
        if (win != null)
        {
            win.isPickingEquip = true;
            win.isShowDecoration = true;
            WindowMgr.LoadWindow("DepotWindow");
        }
    }

    public void OnDisable()
    {
        texture.mainTexture = null;
        remainTime.text = null;
    }

    /// <summary>
    /// Waits one frame, then needs the item, its dynamic record and its subjoin data; if any of
    /// them is missing, the slot shows Title with no icon or time. A maxTime above zero shows the
    /// time left until desttime through the textid template.
    /// </summary>
    public IEnumerator RenderTask(int itemid, int textid)
    {
        yield return 0;
        Item item = GameData.instance.getItem(itemid);
        var gitem = DepotManager.GetDynamic(itemid);
        var subjoin = GameData.instance.GetSubjoin(itemid);
        if (item == null || gitem == null || subjoin == null)
        {
            texture.mainTexture = null;
            remainTime.text = null;
            title.text = Title;
            yield break;
        }

        title.text = item.name;
        if (item.maxTime > 0)
        {
            remainTime.text = TextPool.Get(textid, ActivityManager.FormatLeftTime(gitem.desttime));
        }
        else
        {
            remainTime.text = string.Empty;
        }

        string path = GameData.instance.GetIconPath(item);
        var loader = WindowMgr.current.loader;
        yield return loader.Load(path);
        texture.mainTexture = AssetLoader.getResource<Texture2D>(path);
    }
}
