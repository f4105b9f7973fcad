/*
 * Help dialog whose close object hides it through DialogMgr.
 */
using UnityEngine;

public partial class HelpDialog : Dialog
{
    public GameObject close;

    public override void Awake()
    {
        UIEventListener.Get(close).onClick += OnClose;
    }


    void OnClose(GameObject go)
    {
        DialogMgr.Hide(this);
    }

}
