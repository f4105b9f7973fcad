/*
 * Modal that on each enable loads all VIP gifts from game data into its list and starts rendering
 * them; the close button hides it.
 */
using UnityEngine;
using com.syvanex.data;

public class VipGiftModal : BaseModal
{
    public VipGiftList gifts;
    public GameObject close;

    public override void Awake()
    {
        base.Awake();
		UIEventListener.Get(close).onClick += OnClose;
    }
	
	void OnClose(GameObject go)
    {
		ModalMgr.Hide(this);
    }

    public override void OnEnable()
    {
        base.OnEnable();
        gifts.SetDataSouce(GameData.instance.VipGifts);
        StartCoroutine(gifts.RenderTask());
    }
}
