/*
 * A dialog offers four robot levels and a close button. Choosing a level passes its number (1 to
 * 4) to whatever callback the opener attached to SelectAction, then hides the dialog. The callback
 * is cleared after a selection and whenever the dialog is disabled, so each opening needs a fresh
 * subscription.
 */
using UnityEngine;
using System;

public class AddRobotDialog : Dialog
{
    public UIImageButton addLevel1;
    public UIImageButton addLevel2;
    public UIImageButton addLevel3;
    public UIImageButton addLevel4;
    public UIImageButton close;

    [HideInInspector]
    public Action<int> SelectAction;

    public override void Awake()
    {
        UIEventListener.Get(addLevel1.gameObject).onClick += OnAddLevel1;
        UIEventListener.Get(addLevel2.gameObject).onClick += OnAddLevel2;
        UIEventListener.Get(addLevel3.gameObject).onClick += OnAddLevel3;
        UIEventListener.Get(addLevel4.gameObject).onClick += OnAddLevel4;

        UIEventListener.Get(close.gameObject).onClick += OnClose;
    }

    public override void OnDisable()
    {
        base.OnDisable();
        // Clearing the callback here stops a later opening of the dialog from invoking a
        // subscriber left over from an earlier one.
        SelectAction = null;
    }

    private void OnAddLevel1(GameObject sender)
    {
        Select(1);
    }

    private void OnAddLevel2(GameObject sender)
    {
        Select(2);
    }
    private void OnAddLevel3(GameObject sender)
    {
        Select(3);
    }
    private void OnAddLevel4(GameObject sender)
    {
        Select(4);
    }
    private void OnClose(GameObject sender)
    {
        DialogMgr.Hide(this);
    }

    /// <summary>
    /// The callback is invoked only if one is attached; with none set, picking a level just closes
    /// the dialog.
    /// </summary>
    private void Select(int level)
    {
        if (SelectAction != null)
        {
            SelectAction(level);
        }
        SelectAction = null;
        DialogMgr.Hide(this);
    }


}
