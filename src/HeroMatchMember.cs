/*
 * One player slot in the hero match panel, switching between an empty placeholder and a filled
 * player view. Render stores the data, fills name, level, vip and ready state, then starts a
 * coroutine that loads the head and rank icons. Clear resets the stored data, textures and labels
 * and shows the placeholder again.
 */
using UnityEngine;
using System.Collections;
using com.syvanex.user;

public class HeroMatchMember : MonoBehaviour
{
    public GameObject empty;
    public GameObject player;

    public UITexture head;
    public UITexture rank;
    public UILabel level;
    public UILabel pname;
    public VipLevel vip;
    public GameObject ready;
    public GameObject substitute;

    private BattleSidePlayer playerData;

    protected void Awake()
    {
        UIEventListener.Get(substitute).onClick += OnSubstitute;
    }

    private void OnSubstitute(GameObject go)
    {
        if (playerData != null)
        {
            //player substitute, do nonting
        }
    }

    public void Render(BattleSidePlayer data)
    {
        // data and data.playerInfo must be non-null, since prop is read from them with no check.
        playerData = data;

        empty.SetActive(false);
        player.SetActive(true);

        var prop = data.playerInfo.prop;
        pname.text = prop.name;
        // The name is coloured as the hero when the role id belongs to the local user, and white
        // otherwise.
        pname.color = UserManager.isOwner(data.roleid) ? Colors.Hero : Color.white;
        level.text = string.Format("LV.{0}", prop.rank);
        vip.SetLevel(prop.vipstatus, false, false);
        ready.SetActive(CurrentRoom.instance.isReady(data.playerInfo));
        StartCoroutine(RenderTask(prop));
    }
    
    public void Clear()
    {
        playerData = null;
        head.mainTexture = null;
        rank.mainTexture = null;

        level.text = pname.text = string.Empty;
        ready.SetActive(false);
        empty.SetActive(true);
        player.SetActive(false);
    }

    private IEnumerator RenderTask(com.syvanex.user.Property prop)
    {
        // Waits one frame, then loads the head icon and the rank icon one after the other,
        // assigning each texture only after its load finishes.
        yield return 0;
        var path = CsUserLogoMgr.instance.GetIconPath(prop.iconid);
        var loader = WindowMgr.current.loader;
        yield return loader.Load(path, true);
        head.mainTexture = AssetLoader.getResource<Texture2D>(path);

        path = CsRankMgr.instance.getRankIconPath(prop.rank);
        yield return loader.Load(path, true);
        rank.mainTexture = AssetLoader.getResource<Texture2D>(path);
    }
}
