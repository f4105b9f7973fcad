/*
 * Shows one flippable reward card. Awake records the back face's scale as the shown scale and the
 * same scale with x at 0 as hidden, then starts with the back showing. Render loads the front and
 * back textures through the given loader. CanClick holds only after Render has started and
 * finished and before a flip. TurnOver shows the front and the reward and calls Finish; OnDisable
 * drops textures, resets flags and restores the back-up scales.
 */
using System;
using System.Collections;
using System.Globalization;
using UnityEngine;

public class PVECardItem : MonoBehaviour
{
    public UITexture back;
    public UITexture front;
    public PVECardReward reward;
    public GameObject price;
    public UILabel priceLabel;

    public Action Finish;

    /// <summary>
    /// A face is hidden by flattening it horizontally: a One of (1,1,1) gives a Zero of (0,1,1).
    /// </summary>
    protected Vector3 Zero;
    protected Vector3 One;
    protected Vector3 RewardOne = Vector3.one;
    protected Vector3 RewardZero = Vector3.zero;

    protected bool overed;
    protected AssetLoader loader;

    public bool rendering { get; private set; }

    protected void Awake()
    {
        // One comes from the back face but is also applied to the front, so both faces use the
        // same size.
        One = back.transform.localScale;
        Zero = new Vector3(0, One.y, One.z);
        RewardOne = reward.transform.localScale;
        RewardZero = new Vector3(0, RewardOne.y, RewardOne.z);
        ResetScales();

        back.gameObject.SetActive(true);
        front.gameObject.SetActive(true);
    }

    public IEnumerator Render(AssetLoader tmp, string icon_front, string icon_back, bool showPrice)
    {
        overed = false;
        rendering = true;
        loader = tmp;
        
        // Render always starts with the free label; the dialog switches to the gem price later
        // through ShowPrice.
        ShowPrice(showPrice, true);

        string path = GameData.GetPVECardPath(icon_front);
        // Each load is awaited before its resource is read, front first and then back. rendering
        // stays true the whole time, so CanClick rejects clicks.
        yield return loader.Load(path, true);
        front.mainTexture = AssetLoader.getResource<Texture2D>(path);

        path = GameData.GetPVECardPath(icon_back);
        yield return loader.Load(path, true);
        back.mainTexture = AssetLoader.getResource<Texture2D>(path);

        rendering = false;
    }

    public bool CanClick
    {
        get { return loader != null && !rendering && !overed; }
    }

    /// <summary>
    /// Gems and Free are static caches shared by every card, filled on first read; -1 and empty
    /// mean not yet loaded.
    /// </summary>
    private static int _gems = -1;
    private static int Gems
    {
        get
        {
            if (_gems == -1)
            {
                _gems = GameData.instance.PVEPriceLottery.gem;
            }
            return _gems;
        }
    }

    private static string _free = string.Empty;
    private static string Free
    {
        get
        {
            if (string.IsNullOrEmpty(_free))
            {
                _free = TextPool.GetConcept(107);
            }
            return _free;
        }
    }

    public void ShowPrice(bool show, bool free)
    {
        // Once the card is turned over its price display is left as it is.
        if (overed)
        {
            return;
        }

        if (price != null)
        {
            price.SetActive(show);
        }

        if (priceLabel != null)
        {
            if (free)
            {
                priceLabel.text = Free;
            }
            else
            {
                priceLabel.text = Gems.ToString(CultureInfo.InvariantCulture);
            }
        }
    }

    public void TurnOver(int rewardid)
    {
        back.transform.localScale = Zero;
        front.transform.localScale = One;
        reward.transform.localScale = RewardOne;
        // The reward is rendered with the loader stored by the last Render call.
        reward.Render(loader, rewardid);

        overed = true;
        if (Finish != null)
        {
            // Finish is not cleared, so it runs on every turn over.
            Finish();
        }
    }

    protected void OnDisable()
    {
        front.mainTexture = null;
        back.mainTexture = null;
        rendering = false;
        overed = false;

        if (reward != null)
        {
            reward.Clear();
        }

        ResetScales();
    }

    protected void ResetScales()
    {
        back.transform.localScale = One;
        front.transform.localScale = Zero;
        reward.transform.localScale = RewardZero;
    }
}
