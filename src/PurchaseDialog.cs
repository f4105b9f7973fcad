/*
 * Quantity-purchase dialog. Callers choose a type through the static Show, and OnEnable reads that
 * type to set the texts and the shop entry. A quantity bar drives the price display, and the buy
 * button checks affordability before sending a buy request to the server.
 */
using UnityEngine;
using com.syvanex.data;


public class PurchaseDialog : Dialog {
	public UILabel title;
	public UILabel notes;
	public GameObject close;

	public SpliterBar numbers;

	public GameObject buy;
	public UISprite priceIcon;
	public UILabel priceLabel;
	public UILabel buyLabel;

	public enum Type {
		Coin_Reborn
	}

	Shop shopItem = null;
	Shop priceItem = null;

	private static Type type;
	/// <summary>
	/// The type goes into a static field before loading, because OnEnable reads it when the dialog
	/// appears.
	/// </summary>
	public static void Show(Type t) {
		type = t;
		DialogMgr.Load("PurchaseDialog");
	}


	public override void Awake() {
		UIEventListener.Get (close).onClick += OnClose;
		UIEventListener.Get (buy).onClick += OnBuy;
		numbers.showUpper = true;
	}

	public override void OnEnable() {
		base.OnEnable ();
		switch(type) {
			case Type.Coin_Reborn:
				title.text = TextPool.Get(727);
				notes.text = TextPool.Get(728);
				shopItem = GameData.instance.getShop(3001);
				break;
		}
		// The handler is added here and removed in OnDisable, so repeated openings don't stack
		// handlers. The direct call shows the price for the starting quantity of 1.
		numbers.Changed += OnNumberChanged;
		numbers.Set (1, 1, 100, 1);
		OnNumberChanged (1);
	}

	public override void OnDisable() {
		base.OnDisable ();
		numbers.Changed -= OnNumberChanged;
	}

	void OnNumberChanged (int val) {
		if (shopItem != null) {
			GameData.SetIconPrice (priceIcon, priceLabel, shopItem, val);
		} else if (priceItem != null) {
			GameData.SetIconPrice (priceIcon, priceLabel, priceItem, val);
		}
	}

	void OnClose(GameObject go) {
		DialogMgr.Hide(this);
	}

	void OnBuy (GameObject go) {
		// If the user can't afford the quantity, it returns without hiding and the dialog stays
		// open. Otherwise it sends the request and then closes.
		if (shopItem != null) {
			if (!UserManager.CanBuy(shopItem, numbers.Val)) {
				return;
			}
			GsServer.Instance.Send(new com.syvanex.shop.CsBuy(shopItem.id, numbers.Val));
		} else if (priceItem != null) {
			if (!UserManager.CanBuy(priceItem, numbers.Val)) {
				return;
			}
			GsServer.Instance.Send(new com.syvanex.shop.CsBuy(priceItem.id, numbers.Val));
		}

		DialogMgr.Hide (this);
	}
}
