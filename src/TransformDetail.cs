/*
 * Shows a gun's stat texts, name, star count and icon for the id given through SetDataSource, and
 * offers buying the matching part or going to research. Render is a coroutine that fills all texts
 * at once, then loads the icon and shows it one fixed update later. OnDisable blanks everything so
 * a reused view starts empty.
 */
using System.Collections;
using System.Globalization;
using com.syvanex.data;
using UnityEngine;

public class TransformDetail : MonoBehaviour
{
    #region 演示武器视图层数据

	public UILabel damageBar;
	public UILabel shootSpeedBar;
	public UILabel distributionBar;
	public UILabel cameraJumpBar;
	public UILabel runBar;
	public UILabel rangeBar;
    public UILabel clip;
    public UILabel penetrationBar;
    public BioDamageBar bioBar;

    public UIButton buy;
    public UILabel star;//等级
    public UIButton goResearch;
    public UITexture weapon;
    public UILabel weaponName;

    /// <summary>
    /// The same id serves as gun, item and part id.
    /// </summary>
    private int data;

    

#endregion

    #region data

    public void SetDataSource(int pid)
    {
        data = pid;
    }

    public void OnDisable()
    {
        weapon.mainTexture = null;
        damageBar.text = string.Empty;
        shootSpeedBar.text = string.Empty;
        distributionBar.text = string.Empty; 
        cameraJumpBar.text = string.Empty; 
        runBar.text = string.Empty;
        rangeBar.text = string.Empty; 
        clip.text = string.Empty;
        penetrationBar.text = string.Empty;
    }

    /// <summary>
    /// 展示详情
    /// </summary>
    public IEnumerator Render()
    {
        Gun gun = GameData.instance.GetGun(data);
        if (gun == null)
        {
            // Unknown gun id: the texts stay as they were.
            yield break;
        }
        // Each stat is shown with its addend through GetLeveldStr; damage is rounded up first,
        // e.g. 12.2 becomes 13.
        damageBar.text = Util.GetLeveldStr(Mathf.CeilToInt(gun.damageBar), gun.damageBarAddend);
        shootSpeedBar.text = Util.GetLeveldStr(gun.shootSpeedBar, gun.shootSpeedBarAddend);
        distributionBar.text = Util.GetLeveldStr(gun.DistributionBar, gun.DistributionBarAddend);
        cameraJumpBar.text = Util.GetLeveldStr(gun.cameraJumpBar, gun.cameraJumpBarAddend);
        runBar.text = Util.GetLeveldStr(gun.runBar, gun.runBarAddend);
        rangeBar.text = Util.GetLeveldStr(gun.rangeBar, gun.rangeBarAddend);
        // The clip text pairs the clip size with ammo instead of an addend.
        clip.text = Util.GetLeveldStr(gun.clip, gun.ammo);
        penetrationBar.text = Util.GetLeveldStr(gun.penetrationBar, gun.penetrationBarAddend);
        bioBar.Set(gun.bioBar);

        AssetLoader loader = WindowMgr.current.loader;

        Item item = GameData.instance.getItem(data);
        weaponName.text = item.name;
        star.text = item.star.ToString(CultureInfo.InvariantCulture);

        string path = GameData.instance.GetIconPath(item);
        yield return loader.Load(path, true);
        
        Texture2D tex2d = AssetLoader.getResource<Texture2D>(path);

        //必须等一帧才显示
        yield return new WaitForFixedUpdate();
        NGUITools.SetActive(weapon.gameObject, true);
        weapon.mainTexture = tex2d;
        
        Part parts = ResearchData.GetPart(data);
     }

    public void Awake()
    {
        UIEventListener.Get(buy.gameObject).onClick += OnBuy;
        UIEventListener.Get(goResearch.gameObject).onClick += OnResearch;
    }

    /// <summary>
    /// 前往研究所升级
    /// </summary>
    /// <param name="research"></param>
    private void OnResearch(GameObject research)
    {
        WindowMgr.LoadWindow("ResearchWindow");
    }

    #endregion

    /// <summary>
    /// 购买
    /// </summary>
    /// <param name="sender"></param>
    public void OnBuy(GameObject sender)
    {
        Part part = ResearchData.GetPart(data);
        if (part == null)
        {
            return;
        }
        // Checks run in order: not owned, then the holding limit, then the purchase rule in
        // UserManager.
        int count = ResearchManager.GetPartCount(data);
        int ownedVer = DepotManager.GetCurrentVersion(part.modelType);
        // A negative version means no version of the part is owned, so buying is refused with
        // notice 102.
        if (ownedVer < 0)
        {
            Callboard.Show(102);
            return;
        }
        // A maxHolding of 0 disables the limit; otherwise holding exactly the limit shows notice
        // 91.
        if (part.maxHolding == count && part.maxHolding > 0)
        {
            Callboard.Show(91);
            return;
        }
        if (UserManager.CanBuy(part))
        {
            ResearchManager.BuyParts(data);
        }
    }
}
