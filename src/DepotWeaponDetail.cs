/*
 * Shows a gun's stats, durability, clip, special skill and icon in the depot detail panel, and
 * starts repairs. OnEnable aligns the parent window's equip button with the repair button and
 * subscribes to repair events; OnDisable clears the labels and unsubscribes. Render reads the
 * static Gun row and the dynamic item. When a durability-tracked gun has run out, it shows half
 * the full damage. Hero damage grows with the gun's strengthening progress.
 */
using System.Collections;
using com.syvanex.data;
using UnityEngine;
using System.Text;

public class DepotWeaponDetail :DetailComponent<Item> {
	public UILabel damageBar;
	public UILabel shootSpeedBar;
	public UILabel distributionBar;
	public UILabel cameraJumpBar;
	public UILabel runBar;
	public UILabel rangeBar;
	public UILabel clip;
	public UILabel penetrationBar;
	public BioDamageBar bioBar;
	public UILabel specialBar;
    public UILabel heroDamageBar;

	public UITexture weapon;
	public UISlider durable;
	public EquipLevel stars;
	public UILabel info;
	public UIImageButton repair;

    private DepotWindow _depotWindow;
	private GameObject specialBarObj;

    private DepotWindow depotWindow {
        get {
            if (_depotWindow == null) {
                _depotWindow = NGUITools.FindInParents<DepotWindow>(gameObject);
            }
            return _depotWindow;
        }
    }

	public override void Awake ()
	{
		base.Awake ();
		// The special skill row is the label's parent object, hidden until Render finds a skill.
		specialBarObj = specialBar.transform.parent.gameObject;
		specialBarObj.SetActive (false);
	}

    public void OnEnable() {
        repair.isEnabled = false;

        var v = depotWindow.equip.transform.localPosition;
        // Equip's y is set to the repair button's y plus this panel's local y, and x and z stay as
        // they were.
        depotWindow.equip.transform.localPosition =
                new Vector3(v.x, repair.transform.localPosition.y + transform.localPosition.y, v.z);

        EquipManager.onEquipItemRepaired += onEquipItemRepair; 
    }

	public void OnDisable()
	{
		damageBar.text =
		shootSpeedBar.text = 
		distributionBar.text =
		cameraJumpBar.text = 
		runBar.text = 
		rangeBar.text = 
		clip.text = 
		penetrationBar.text = string.Empty;
		damageBar.color = Color.white;
		durable.sliderValue = 0;
		info.text = string.Empty;

        EquipManager.onEquipItemRepaired -= onEquipItemRepair;
        weapon.mainTexture = null;
	}

    void onEquipItemRepair(int itemid) {
        // When the shown gun is repaired, the bar fills and damage returns to its normal white and
        // orange colors.
        if (itemid == data.id) {
            Callboard.Show(318);//修理成功
            durable.sliderValue = 1;
            damageBar.color = Color.white;
            damageBar.effectColor = new Color(1, 0.625f, 0);
        }
    }

	public override IEnumerator Render()
	{
		Gun gun = GameData.instance.GetGun(data.id);
		if (gun == null) {
			yield break;
		}

        var currentItem = DepotManager.GetDynamic(data.id);
        if (currentItem == null) {
            yield break;
        }

        // Repair and the durability bar appear only for guns with positive durability.
        repair.isEnabled = data.durability > 0;

        if (data.durability > 0) {
            durable.gameObject.SetActive(true);
            durable.sliderValue = DepotManager.GetDisplayedDurationValue(currentItem.duration, data.durability);
        } else {
            durable.gameObject.SetActive(false);
        }
        
        stars.SetLevel(data);
        info.text = data.info;

        int ceil_damageBar = Mathf.CeilToInt(gun.damageBar);
        // Full damage shows for guns with no durability or with duration left.
        if (data.durability < 1 || currentItem.duration > 0) {
            damageBar.text = Util.GetLeveldStr(ceil_damageBar, gun.damageBarAddend, false, false);
            damageBar.color = Color.white;
            damageBar.effectColor = new Color(1, 0.625f, 0);
        } else {
            // A worn-out gun shows half its full damage as a negative addend: base 40 with addend
            // 20 gives (60 >> 1) - 40 = -10, so it reads 40 and -10 in red.
            int added = ((ceil_damageBar + gun.damageBarAddend) >> 1) - ceil_damageBar;
            damageBar.text = Util.GetLeveldStr(ceil_damageBar, added, false, false);
            damageBar.effectColor = damageBar.color =  Color.red;
        }

        shootSpeedBar.text = Util.GetLeveldStr(gun.shootSpeedBar, gun.shootSpeedBarAddend, false, false);
        distributionBar.text = Util.GetLeveldStr(gun.DistributionBar, gun.DistributionBarAddend, false, false);
        cameraJumpBar.text = Util.GetLeveldStr(gun.cameraJumpBar, gun.cameraJumpBarAddend, false, false);
        runBar.text = Util.GetLeveldStr(gun.runBar, gun.runBarAddend, false, false);
        rangeBar.text = Util.GetLeveldStr(gun.rangeBar, gun.rangeBarAddend, false, false);

        var clipBuf = new StringBuilder();
        // Clip shows rounds per magazine and the reserve, which is ammo minus clip: clip 30 with
        // ammo 120 reads 30/90.
        clipBuf.Append(gun.clip).Append('/').Append(gun.ammo - gun.clip);
        clip.text = clipBuf.ToString();
        penetrationBar.text = Util.GetLeveldStr(gun.penetrationBar, gun.penetrationBarAddend, false, false);
        bioBar.Set(gun.bioBar);
		specialBarObj.SetActive( !string.IsNullOrEmpty(gun.spSkill) );
        specialBar.text = gun.spSkill;

        // Hero damage adds the per-step addend times the strengthening progress: addend 5 at
        // progress 3 adds 15.
        int prog = Strengthener.GetGunProgress(data.id);
        heroDamageBar.text = Util.GetLeveldStr(gun.heroBasicDamageBar, gun.heroDamageAddendBar * prog, false, false);

        AssetLoader loader = GetLoader();
		string path = GameData.instance.GetIconPath(GameData.instance.getItem(data.id));
		yield return loader.Load(path);
		Texture2D texture2d = AssetLoader.getResource<Texture2D>(path);
		weapon.mainTexture = texture2d;
	}

	public void onRepair()
	{
		if (data == null) {
			return;
		}

		com.syvanex.item.Item currentItem = DepotManager.GetDynamic (data.id);
		Item item = GameData.instance.getItem (data.id);
		// Integer division drops partial hundreds before multiplying. Durability 1000, duration
		// 850 and repairCost 4 give 150 / 100 = 1, so the price is 4. Fewer than 100 missing gives
		// 0, which shows message 128.
		int needRepairDuration = (data.repairCost * ((item.durability - currentItem.duration) / 100));

		if (needRepairDuration < 1) {
			Callboard.Show (128); //没有损坏无需修理
		} else {
            RepairDialog dialog = (RepairDialog)DialogMgr.Load("Repair");
            if (dialog != null) {
                dialog.item = data;
                dialog.price = needRepairDuration;
                StartCoroutine(dialog.Render());
            }
		}
	}
}
