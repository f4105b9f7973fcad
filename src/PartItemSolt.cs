/*
 * Draws one part slot in the parts carousel: name, level, icon, a lock overlay when the part is
 * not owned, a max badge or a star progress bar, and a flag. Callers run SetDataSource, then
 * Render, then the PostRender coroutine, which loads the icon, plays the scale tween and makes a
 * legendary locked part's lock twinkle. Clicking the slot opens the promote view for the part.
 */
using System.Collections;
using UnityEngine;
using GCON = GlobalConfigs;
using com.syvanex.data;

public class PartItemSolt : MonoBehaviour
{
    /// <summary>
    /// Float so that star counts divided by it give fractions, e.g. 4 / 9 = 0.444 of the bar.
    /// </summary>
    const float MaxLevel = 9;
    /// <summary>
    /// Star cap used instead of the full star count for items with rarity above 0.
    /// </summary>
    const int SplitStar = 9;

    public UILabel partsName;
    public UITexture weapon;
    public UISlider transformProccess;
    public UISlider bigProccess;
    public GameObject locked;
    private int partid;
    public EquipLevel level;
    public TweenScale tween;
    public UISprite maxIcon;
    private FlagHolder flagHolder;

    #region data

    public void SetDataSource(int partid)
    {
        // If the item has an owned version for its model type, the slot switches to that version's
        // id, so every later lookup uses it.
        this.partid = partid;
        Item item = GameData.instance.getItem(partid);
        if (item != null)
        {
            ItemIdVersion version = DepotManager.GetVersion(item.modelType);
            if (version != null)
            {
                this.partid = version.id;
            }
        }
    }

    #endregion

    #region widget events

    public void Awake()
    {
        UIEventListener.Get(gameObject).onClick += OnTransform;

        // A child named Lock, when present, replaces the lock object set in the inspector.
        var lk = transform.FindChild("Lock");
        if (lk != null)
        {
            locked = lk.gameObject;
        }

        tween = GetComponent<TweenScale>();
        transformProccess.foreground.transform.localPosition = new Vector3(2, 0);
        transformProccess.gameObject.SetActive(false);
        bigProccess.gameObject.SetActive(false);

        flagHolder = gameObject.GetComponent<FlagHolder>();
        FlagHolder.Changed(flagHolder, false);
    }

    /// <summary>
    /// 显示满级标志
    /// </summary>
    void ShowMaxIcon(bool visible)
    {
        if (maxIcon == null && visible)
        {
            GameObject go = new GameObject("Max");
            go.transform.parent = transform;
            maxIcon = go.AddComponent<UISprite>();

            // The badge is created on first need and copies atlas and depth from the lock sprite,
            // so locked must carry a UISprite.
            UISprite lck = locked.GetComponent<UISprite>();
            maxIcon.atlas = lck.atlas;
            maxIcon.spriteName = "Icon_LevelMAX";
            maxIcon.depth = lck.depth;
            maxIcon.MakePixelPerfect();
            maxIcon.transform.localPosition = new Vector3(52, -44, -1);
        }

        if (maxIcon != null)
        {
            maxIcon.gameObject.SetActive(visible);
        }
    }

    protected void OnEnable()
    {
        // Rewinds the tween so PostRender's Play starts from the beginning.
        tween.Reset();
        tween.enabled = false;
    }

    #endregion

    public IEnumerator PostRender()
    {
        Item item = GameData.instance.getItem(partid);
        if (item == null)
        {
            yield break;
        }
        AssetLoader loader = WindowMgr.current.loader;
        string path = GameData.instance.GetIconPath(item);
        yield return loader.Load(path, true);
        
        weapon.mainTexture = AssetLoader.getResource<Texture2D>(path);
        tween.Play(true);

        // Twinkle only while the lock is showing; legendary parts get the gold twinkle, others
        // have it stopped.
        if (locked.activeInHierarchy)
        {
            if (ResearchData.IsLegend(item))
            {
                PromoteHighlight.Twincle(locked, Color.white, new Color(0.941176471f, 0.70588236f, 0.078431375f));   
            }
            else
            {
                PromoteHighlight.Stop(locked);
            }
        }
    }

    Part Prototype
    {
        get
        {
            return ResearchData.GetPart(partid);
        }
    }

    #region widget events

    void OnTransform(GameObject sender)
    {
        Part part = Prototype;

        if (part != null)
        {
            Strengthener.PromoteType = part.modelType;
            Judger.ShowPromote(part);
        }
    }

    public void Render()
    {
        Part partSelected = ResearchData.GetPart(partid);
        if (partSelected == null)
        {
            return;
        }

        partsName.text = partSelected.name;
        Item current = GameData.instance.getItem(partid);
        level.SetLevel(current);

        /*******************星级解锁*******************/
        int versionNow = DepotManager.GetCurrentVersion(partSelected.modelType);//当前拥有的等级
        int versionMax = ResearchData.GetMaxVersion(partSelected.modelType);    //当前最大可拿等级

        // A negative version means the part is not owned; it counts as 0 for the max check.
        int lastVersionOwned = versionNow;                    //-1未上锁， >=0则已上锁
        if (lastVersionOwned < 0)
        {
            lastVersionOwned = 0;
        }
       

        // No higher version to reach: show the badge and no bar.
        if (versionMax <= lastVersionOwned)                     //已满级
        {
            ShowMaxIcon(true);
            bigProccess.gameObject.SetActive(false);
            transformProccess.gameObject.SetActive(false);
            FlagHolder.Changed(flagHolder, false);
        }
        else
        {
            ShowMaxIcon(false);
            Item prototype = GameData.instance.getItem(ResearchData.GetPrototype(partSelected.modelType));

            // Example: prototype star 5 and max version 8 give 13; with rarity above 0 the cap is
            // 9.
            int fullstar = prototype.star + versionMax;                         //满级为星级
            int ownedStar = current.star;                                       //当前拥有

            int maxTransformValue = (current.rarity > 0) ? SplitStar : fullstar;                       //该武器最大

            // Only possible when the cap is below the full count; with rarity 0 both are equal and
            // the small bar is always used. Continuing the example, star 11 fills 2/9 over a 4/9
            // background.
            if (fullstar > maxTransformValue && current.star >= maxTransformValue)  //当星级满级后
            {                                                         
                transformProccess.gameObject.SetActive(false);

                int maxtransform = fullstar - maxTransformValue;            //最大可幻化值 传奇武器用
                int nowtransform = current.star - maxTransformValue;        //当前幻化值   传奇武器用
                bigProccess.SetFilledBackGroundSize(maxtransform / MaxLevel);
                bigProccess.Set(nowtransform / MaxLevel, true);
                bigProccess.gameObject.SetActive(true);
            }
            else
            {                                                   
                bigProccess.gameObject.SetActive(false);

                // Example: rarity 0, prototype star 3, max version 4 give cap 7 and min(4, 4, 9) =
                // 4, so the background is 4/9 and star 5 fills 2/9.
                float maxtransform = Mathf.Min(maxTransformValue - prototype.star, versionMax, MaxLevel);   //最大可转化
                int nowtransform = ownedStar - prototype.star;                              //当前转化
                transformProccess.SetFilledBackGroundSize(maxtransform / MaxLevel);
                transformProccess.Set(nowtransform / MaxLevel, true);
                transformProccess.gameObject.SetActive(true);
            }

            // The flag is raised for an owned part that needs pieces and has at least that many.
            FlagHolder.Changed(flagHolder, versionNow >= 0 && partSelected.parts > 0 && partSelected.parts <= Strengthener.GetPieces(partSelected));
        }


        // The lock overlay shows exactly when no version is owned.
        locked.SetActive(versionNow < 0);
    }

    #endregion

    public void OnDisable()
    {
        // Clears the icon and bars so a reused slot shows nothing stale.
        weapon.mainTexture = null;
        bigProccess.gameObject.SetActive(false);
        transformProccess.gameObject.SetActive(false);
        FlagHolder.Changed(flagHolder, false);
    }
}
