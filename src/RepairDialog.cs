/*
 * Repair confirmation for one item. The caller sets item and price, then runs Render to load the
 * icon and show the cost. Clicks arrive through OnAction, which dispatches by button name to
 * onConfirm or onCancel.
 */
using System.Collections;
using com.syvanex.data;
using com.syvanex.item;
using System.Collections.Generic;
using UnityEngine;

public class RepairDialog : Dialog {
    public UILabel goldVal;
    public UITexture itemIcon;
    public UISprite levelTag;
    [HideInInspector] public com.syvanex.data.Item item;
	[HideInInspector] public int price;

	public override void Awake()
	{
		base.Awake();
        Judger.GetLevelTag(transform, ref levelTag);
	}

    public IEnumerator Render()
    {
        Judger.SetLevelTag(levelTag, item.levelTag);
        var loader = WindowMgr.current.loader;
        string path = GameData.instance.GetIconPath(item);
        // Waits for the current window's loader to fetch the icon before reading it from
        // AssetLoader.
        yield return loader.Load(path);
        var texture = AssetLoader.getResource<UnityEngine.Texture2D>(path);
        itemIcon.mainTexture = texture;
        goldVal.text = price.ToString();
    }

	public void onConfirm()
	{
		if (UserManager.CanRepair(price)) {
            EquipManager.RepairItem(item.id);
        }
        // The dialog hides even when CanRepair refuses the repair.
        DialogMgr.Hide(this);
	}

    public void onCancel()
    {
        DialogMgr.Hide(this);
    }

    public override void OnAction(UnityEngine.GameObject sender)
	{
		UIImageButton any = sender.GetComponent<UIImageButton> ();
		// Senders whose image button still reports pressed are ignored.
		if (any != null && any.isPressed)
						return;
        // A button named Confirm reaches onConfirm. Names with no matching method are dropped
        // without an error.
        this.SendMessage("on" + sender.name, SendMessageOptions.DontRequireReceiver);
	}
}
