/*
 * Shows a match result: the winners from FightManager and the prize item with its name, level tag
 * and icon. Awake wires the confirm and close buttons and the check button, which opens friendship
 * help, and sets the texts from TextPool. Each enable starts Render with the current prize id and
 * time, and each disable clears the prize display.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using com.syvanex.data;
using com.syvanex.user;

public class MatchResultDlg : Dialog
{
    public GameObject confirm;

    public GameObject close;

    public GameObject check;

    public DayChampionList champions;

    public UITexture Texture;

    public UILabel Name;

    public EquipLevel stars;

    public UISprite levelTag;

    public UILabel notematch;

    public UILabel notechampion;

    /// <summary>
    /// Found under the Prize/Label child in Awake; it stays null when that child is absent.
    /// </summary>
    UILabel prizeLabel;
    
    public override void Awake()
    {
        UIEventListener.Get(confirm).onClick += OnClose;
        UIEventListener.Get(close).onClick += OnClose;
        UIEventListener.Get(check).onClick += OnCheck;
        notematch.text = TextPool.Get(562);
        notechampion.text = TextPool.Get(563);
        Transform title = transform.FindChild("Prize/Label");
        if(title != null)
        {
            prizeLabel = title.GetComponent<UILabel>();
            prizeLabel.text = TextPool.Get(583);
        }
        // levelTag is passed by reference so Judger can assign the field; it is looked up under
        // the prize texture's parent.
        Judger.GetLevelTag(Texture.transform.parent, ref levelTag);
    }

    public override void OnEnable()
    {
        base.OnEnable();
        StartCoroutine(Render(FightManager.WinPrize, FightManager.PrizeTime));
    }

    public override void OnDisable()
    {
        base.OnDisable();
        Name.text = string.Empty;
        Texture.mainTexture = null;
        Judger.SetLevelTag(levelTag, null);
    }

    void OnClose(GameObject go)
    {
        DialogMgr.Hide(this);
    }

    void OnCheck(GameObject go)
    {
        DialogMgr.Hide(this);
        HelpDialog.Help(HelpDialog.Type.Friendship);
    }

    IEnumerator Render(int itemid, int itemtime)
    {
        // Waits one frame before reading FightManager's winners.
        yield return 0;
        List<DayChampionData> datas = new List<DayChampionData>();
        foreach (KeyValuePair<int, Property> pair in FightManager.Winners)
        {
            DayChampionData data = new DayChampionData();
            data.roleid = pair.Key;
            data.property = pair.Value;
            datas.Add(data);
        }
        champions.SetDataSouce(datas);
        // The winner list renders on its own coroutine, so the prize part below does not wait for
        // it.
        StartCoroutine(champions.RenderTask());
        Item item = GameData.instance.getItem(itemid);
        if(item == null)
        {
            // An unknown prize id leaves the winners shown and the prize area empty.
            yield break;
        }
        Name.text = GameData.ItemName(item, itemtime, false);
        Judger.SetLevelTag(levelTag, item.levelTag);
        string path = GameData.instance.GetIconPath(item);
        AssetLoader loader = WindowMgr.current.loader;
        yield return loader.Load(path);
        Texture.mainTexture = AssetLoader.getResource<Texture2D>(path);
    }
}
