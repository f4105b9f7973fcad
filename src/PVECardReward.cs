/*
 * Shows one lottery reward in one of four panels: item, ammo, role or money. Render looks the
 * reward up and takes the first case that applies, in the order item id, role id, money. It
 * activates only that panel and loads the icon through the loader in a coroutine. Clear hides
 * every panel and drops the icon textures, and it runs on disable.
 */
using System.Collections;
using com.syvanex.data;
using UnityEngine;

public class PVECardReward : MonoBehaviour
{
	public GameObject weaponObj;
    public UITexture weaponIcon;
    public UILabel weaponName;
    public UILabel weaponState;

    public GameObject roleObj;
    public UITexture roleIcon;
    public UILabel roleName;
    public UILabel roleState;

    public GameObject ammoObj;
    public UITexture ammoIcon;
    public UILabel ammoName;
    public UILabel ammoNum;

    public GameObject moneyObj;
    public UISprite moneyIcon;
    public UILabel moneyName;
    public UILabel moneyNum;

    /// <summary>
    /// These texts are static and shared, and every instance's Awake loads them again.
    /// </summary>
    private static string Finite = string.Empty;
    private static string Infinite = string.Empty;

    protected void Awake()
    {
        Finite = TextPool.GetConcept(31);
        Infinite = TextPool.GetConcept(103);
    }

    protected void OnDisable()
    {
        Clear();
    }

    public void Clear()
    {
        weaponIcon.mainTexture = null;
        roleIcon.mainTexture = null;
        ammoIcon.mainTexture = null;

        weaponObj.SetActive(false);
        roleObj.SetActive(false);
        ammoObj.SetActive(false);
        moneyObj.SetActive(false);
    }

    public void Render(AssetLoader loader, int lotteryid)
    {
        LotteryReward reward = GameData.instance.GetLotteryReward(lotteryid);
        if (reward == null)
        {
            return;
        }

        // A positive item id takes precedence; the role is checked only when there is none, and
        // money only when neither is set.
        if (reward.itemId > 0)
        {
            Item item = GameData.instance.getItem(reward.itemId);
            if (item == null)
            {
                return;
            }
            
            string path = GameData.instance.GetIconPath(item);
            // Bullets go to the ammo panel with a count; every other item uses the weapon panel.
            if (Judger.IsBullet(item))
            {
                ammoObj.SetActive(true);
                ColorText(ammoName, reward.color, item.name);
                ColorText(ammoNum, reward.color, string.Format("x{0}", reward.num));
                StartCoroutine(LoadTexture(loader, ammoIcon, path));
            }
            else
            {
                weaponObj.SetActive(true);
                ColorText(weaponName, reward.color, item.name);
                // Weapons show a state: the Finite text when itemDuration is positive, otherwise
                // Infinite. Other items show a count such as "x3".
                if (Judger.IsWeapon(item, false))
                {
                    ColorText(weaponState, reward.color, reward.itemDuration > 0 ? Finite : Infinite);
                }
                else
                {
                    ColorText(weaponState, reward.color, string.Format("x{0}", reward.num)); 
                }

                StartCoroutine(LoadTexture(loader, weaponIcon, path));
            }
            return;
        }

        if (reward.roleId > 0)
        {
            Role role = CsRoleMgr.instance.GetRoleById(reward.roleId);
            if (role == null)
            {
                return;
            }

            roleObj.SetActive(true);
            ColorText(roleName, reward.color, role.name);
            ColorText(roleState, reward.color, reward.roleDuration > 0 ? Finite : Infinite);
            StartCoroutine(LoadTexture(loader, roleIcon, CsRoleMgr.instance.GetBigBustPath(role)));
            return;
        }

        moneyObj.SetActive(true);
        // SetIconNamePrice fills the money labels from exp and rPoint, and their text is then
        // wrapped in the reward color.
        GameData.SetIconNamePrice(moneyIcon, moneyName, moneyNum, 0, 0, 0, reward.exp, reward.rPoint);
        ColorText(moneyName, reward.color, moneyName.text);
        ColorText(moneyNum, reward.color, moneyNum.text);
    }

    private void ColorText(UILabel label, string color, string name)
    {
        // The color must be exactly six characters, as in a [rrggbb] tag; otherwise the label
        // keeps its previous text. For example "ff0000" and "Sword" give "[ff0000]Sword[-]".
        if (string.IsNullOrEmpty(color) || color.Length != 6)
        {
            return;
        }

        label.text = string.Format("[{0}]{1}[-]", color, name);
    }

    private static IEnumerator LoadTexture(AssetLoader loader, UITexture tex, string path)
    {
        yield return loader.Load(path, true);
        tex.mainTexture = AssetLoader.getResource<Texture2D>(path);
    }
}
