/*
 * Full-screen window for buying or gifting the role held in EquipManager.purchasingActor, which
 * must be non-null when the window is enabled. OnEnable picks the camp icon and switches between
 * the human and zombie panels. RenderTask fills buttons, remaining time, textures, texts and
 * price. OnDisable restores the main toolbar and clears everything. Buy, gift and view actions
 * each branch on the role's gem value and type, and a buy event plays the particle effect at the
 * buy button.
 */
using System.Collections;
using com.syvanex.data;
using UnityEngine;

/// <summary>
/// 角色购买界面
/// </summary>
public class RolePurchaseWindow : Window
{
	public GameObject humanPanel;
	public GameObject zombiePanel;
	
	public UITexture rolePreview;
	public UITexture roleBigBust;
	public UILabel nameLabel;		// 角色名称
	public UILabel infoLabel;		// 角色信息
	public UILabel priceLabel;		// 购买价格
	public UIImageButton buy;          // 购买按钮
	public UIImageButton gift;
	public UILabel giftLabel;
	public GameObject viewDetail;   // 查看按钮
	public UIButton back;				// 返回按钮
	public UISprite raceIcon;
	public UILabel leftTime;
	public UITexture policeTexture;
	public UITexture terristTexture;

	public Decorations decorations;
	// 粒子
	public ParticleSystemController effect;

	// 僵尸
	public GameObject zombiePreview;		// 角色预览
	public UILabel zombieName;		// 角色名称
	public UILabel zombieInfo;		// 角色信息
	public UITexture zombieBigBust;

	public override void Awake ()
	{
		base.Awake ();
		this.fullScreen = true;
		UIEventListener.Get (buy.gameObject).onClick += onBuy;
		UIEventListener.Get(gift.gameObject).onClick += onGift;
		UIEventListener.Get (back.gameObject).onClick += onBack;
		UIEventListener.Get (viewDetail).onClick += OnViewDetail;
		UIEventListener.Get (zombiePreview).onClick += OnViewDetail;

		// Buy and gift stay hidden until RenderTask decides from the role's gem value.
		buy.gameObject.SetActive (false);
		gift.gameObject.SetActive (false);
	}

	void onBack (GameObject sender)
	{
		// Leaving clears the role being purchased before returning to the previous window.
		EquipManager.purchasingActor = null;
		WindowMgr.GoBack (sender);
	}

    public void OnEnable() {
		MainUI.mainUI.SetToolbarEnableStates(false, true);
        EquipManager.onBuyActor += onActorBuy;

		// Camps 1 and 2 are human sides, each with its own emblem texture; any other camp counts
		// as alien and shows the zombie panel.
		bool isAlien = false;
		var role = EquipManager.purchasingActor;
		switch(role.camp) {
		case 1:
			raceIcon.spriteName = "Icon_Alliance";
			policeTexture.gameObject.SetActive(true);
			break;
		case 2:
			raceIcon.spriteName = "Icon_Rebels";
			terristTexture.gameObject.SetActive(true);
			break;
		default:
			isAlien = true;
			break;
		}

		humanPanel.SetActive(!isAlien);
		zombiePanel.SetActive(isAlien);	
    }

	public override void OnDisable ()
	{
		MainUI.mainUI.SetToolbarEnableStates(true, false);

		base.OnDisable ();

		EquipManager.onBuyActor -= onActorBuy;

		rolePreview.mainTexture = null;
		roleBigBust.mainTexture = null;
		zombieBigBust.mainTexture = null;

		nameLabel.text = string.Empty;
		infoLabel.text = string.Empty;
		priceLabel.text = "0";
		buy.gameObject.SetActive(false);
		gift.gameObject.SetActive (false);
		NGUITools.SetActive (policeTexture.gameObject, false);
		NGUITools.SetActive (terristTexture.gameObject, false);
		if (effect != null) {
			effect.gameObject.SetActive(false);	
		}
	}

    void onActorBuy(int roleid) {
        effect.Play(buy.transform.position);
    }

    void onBuy(GameObject sender)
	{
        if (EquipManager.purchasingActor == null)
        {
            return;
        }

		// The purchase goes ahead only when UserManager accepts the role record found by id.
		if (UserManager.CanBuy (CsRoleMgr.instance.GetRoleById (EquipManager.purchasingActor.id))) {
			EquipManager.BuyActor (EquipManager.purchasingActor.id);
		}
    }

	void OnViewDetail (GameObject sender)
	{
		// A role that can't be viewed shows message 614 with its name and a concept text chosen by
		// getType.
		if (!CanView) {
			var role = EquipManager.purchasingActor;
			switch(role.getType) {
			case 1:
				Callboard.Show(614, role.name,  TextPool.GetConcept(131));
				break;
			case 2:
				Callboard.Show(614, role.name,  TextPool.GetConcept(124));
				break;
			default:
				Callboard.Show(614, role.name,  TextPool.GetConcept(82));
				break;
			}
			return;
		}

		Exhibition.SetType(Exhibition.Type.Role, EquipManager.purchasingActor.id);
		ModalMgr.Load("Exhibition");
	}

	bool CanView {
		get {
			var role = EquipManager.purchasingActor;
			// Viewing is blocked only for a role with negative gem that EquipManager does not
			// contain.
			if (role.gem < 0 && !EquipManager.Contain(role.id)) {
				return false;
			}

			return true;
		}
	}

	void onGift(GameObject sender)
	{
		var role = EquipManager.purchasingActor;
		if (role != null) {
			// A negative gem means no direct price: type 1 opens the gacha window, and type 2
			// opens the clan window, on the full panel if a clan is already joined. Other types do
			// nothing.
			if (role.gem < 0) {
				switch(role.getType) {
				case 1:
					WindowMgr.LoadWindow("GachaWindow");
					break;
				case 2:
					ClanWindow.panelType = 
						SocietyManager.HasJoin() ? ClanWindow.PanelType.ALL : ClanWindow.PanelType.SELECT;
					WindowMgr.LoadWindow("NewClanWindow");
					break;
				}
			} else {
				// Priced roles can be gifted only when GiftManager reports a present and
				// UserManager.CanBuy accepts the role.
				if (GiftManager.HasPresent(true)) {
					if (UserManager.CanBuy (role)) {
						GiftPersonData.Set(1, role.id);
						GiftPersonDialog.Show(GiftPersonDialog.Style.Present);
					}
				}
			}
		}
	}

	protected override IEnumerator RenderTask()
	{
        var role = EquipManager.purchasingActor;
        // Buy appears only for positive gem. In review mode, the gift button is left hidden. For
        // roles with negative gem, it shows only when the role is not owned and its type is
        // positive.
        buy.gameObject.SetActive(role.gem > 0);
		if (!GlobalConfigs.isInReview) {
			if (role.gem < 0) {
				giftLabel.text = TextPool.GetConcept(115);
				gift.gameObject.SetActive(!EquipManager.Contain(role.id) && role.getType > 0);
			} else {
				giftLabel.text = TextPool.GetConcept(114);
				gift.gameObject.SetActive (role.gem > 0);
			}	
		}

		// Remaining-time text 414 is the default, with 415 for camp 2 and 606 for camp 3. The
		// label shows only when time is left.
		int textid = 414;
		switch(role.camp) {
		case 2:
			textid = 415;
			break;
		case 3:
			textid = 606;
			break;
		}
		int remainTime = EquipManager.GetRemineTime(role.id);
		leftTime.gameObject.SetActive(remainTime > 0);
		if (remainTime > 0) {
			leftTime.text = TextPool.Get(textid, ActivityManager.FormatRemaineTime(remainTime));
		}

		bool ishuman = role.camp != 3;
		if (ishuman) {
			string iconPath = CsRoleMgr.instance.GetFullBodyPath(role);
			yield return loader.Load(iconPath);
			Texture2D roleTexture = AssetLoader.getResource<Texture2D>(iconPath);
			yield return new WaitForFixedUpdate();
			rolePreview.mainTexture = roleTexture;

			string bigBustPath = CsRoleMgr.instance.GetBigBustPath(role);
			yield return loader.Load(bigBustPath);
			roleBigBust.mainTexture = AssetLoader.getResource<Texture2D>(bigBustPath);


            decorations.Render(546);
		} else {
			string bigBustPath = CsRoleMgr.instance.GetBigBustPath(role);
			yield return loader.Load(bigBustPath);
			zombieBigBust.mainTexture = AssetLoader.getResource<Texture2D>(bigBustPath);
		}

		// Both human and zombie labels get the name and info, so whichever panel is active shows
		// them.
		nameLabel.text = zombieName.text = role.name;
		infoLabel.text = zombieInfo.text = role.info;
		priceLabel.text = role.gem.ToString();
	}
}
