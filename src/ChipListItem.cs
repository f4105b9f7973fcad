/*
 * Shows one chip row with its icon, shortened name and a current/total counter that the player
 * changes by tapping. A tap on the row adds one until total is reached, and a tap on the minus
 * button removes one until zero. Holding either for a second jumps straight to total or to zero.
 * Every change goes through data.curCount, so ChipListInfo's count event fires, and the label and
 * minus button are refreshed afterwards. The minus button is hidden on enable and shown only while
 * the count is above zero.
 */
using UnityEngine;
using System.Collections;

public class ChipListItem : BaseListItem<ChipListInfo>
{
    private const string selectedBackground = "BG_RoomItem3";
    private const string normalBackground = "BG_RoomItem2";

    public GameObject minus;

    public UILabel nameLabel;

    public UITexture texture;

    public UILabel count;

    public UISprite background;

    /// <summary>
    /// Both press handlers set this, and the one-second coroutines check it, so a release before
    /// the delay cancels the jump.
    /// </summary>
    bool isAddPressed = false;

    public bool IsSelected
    {
        get
        {
            return selected;
        }
        set
        {
            selected = value;
            background.spriteName = selected ? selectedBackground : normalBackground;
        }
    }

    protected override IEnumerator RenderTask()
    {
        // The highlight is drawn first; the rest waits for the item's icon to load, and an unknown
        // id draws nothing more.
        background.spriteName = selected ? selectedBackground : normalBackground;
        var item = GameData.instance.getItem(data.id);
        if (item != null)
        {
            var textureName = GameData.instance.GetIconPath(item);
            yield return WindowMgr.current.loader.Load(textureName);
            texture.mainTexture = AssetLoader.getResource<Texture2D>(textureName);
            // Drops the last two characters of the name, so "abcdef" shows as "abcd".
            nameLabel.text = item.name.Substring(0, item.name.Length - 2);
            count.text = string.Format("{0}/{1}", data.curCount, data.total);
            minus.SetActive(data.curCount > 0);
        }
    }

    public override void Awake()
    {
        base.Awake();
        UIEventListener.Get(gameObject).onClick += OnAdd;
        UIEventListener.Get(minus).onClick += OnMinus;

        UIEventListener.Get(gameObject).onPress += OnAddMany;
        UIEventListener.Get(minus).onPress += OnMinusMany;
    }

    void OnAddMany(GameObject go, bool pressed)
    {
        isAddPressed = pressed;
        if(pressed)
        {
            // Started by name so that the release branch can stop it with StopCoroutine using the
            // same name.
            StartCoroutine("AddMany");
        }
        else
        {
            StopCoroutine("AddMany");
        }
    }

    IEnumerator AddMany()
    {
        yield return new WaitForSeconds(1);
        if(isAddPressed)
        {
            data.curCount = data.total;
            count.text = string.Format("{0}/{1}", data.curCount, data.total);
            minus.SetActive(data.curCount > 0);
        }
    }

    void OnAdd(GameObject go)
    {
        // Already at total, so the count and its event stay untouched.
        if(data.curCount == data.total)
        {
            return;
        }

        data.curCount++;
        count.text = string.Format("{0}/{1}", data.curCount, data.total);
        minus.SetActive(data.curCount > 0);
    }

    void OnMinusMany(GameObject go, bool pressed)
    {
        isAddPressed = pressed;
        if(pressed)
        {
            StartCoroutine("MinusMany");
        }
        else
        {
            StopCoroutine("MinusMany");
        }
    }

    IEnumerator MinusMany()
    {
        yield return new WaitForSeconds(1);
        if(isAddPressed)
        {
            data.curCount = 0;
            count.text = string.Format("{0}/{1}", data.curCount, data.total);
            minus.SetActive(data.curCount > 0);
        }
    }

    void OnMinus(GameObject go)
    {
        if(data.curCount == 0)
        {
            return;
        }

        data.curCount--;
        count.text = string.Format("{0}/{1}", data.curCount, data.total);
        minus.SetActive(data.curCount > 0);
    }

    public void OnEnable()
    {
        minus.SetActive(false);
    }
}
