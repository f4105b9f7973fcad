/*
 * PvE death panel: shows a relive price in coins or gems plus a countdown, and pays and revives
 * when the rebirth button is pressed. The price is recomputed on enable and on coin changes while
 * the panel is enabled. UpdateMoney zeroes either the coins or the gems of the price, and Reborn
 * uses that to choose the currency.
 */
using System.Collections;
using System.Globalization;

using client;
using client.data;

using com.syvanex.data;
using UnityEngine;

public class PvEDeathPanel : MonoBehaviour
{
    public UILabel           time;
    public UILabel           tip;
    public GameObject        rebirth;

    public UISprite          priceIcon;
    public UILabel           rebirthPrice;
    public UILabel           rebirthNotice;
    /// <summary>
    /// Generation counter: each new countdown increments it, so older countdown coroutines stop at
    /// their next check.
    /// </summary>
    private int cdIndex = 0;


    private ReliveMoney reliveMoney = new ReliveMoney();

    protected void Awake()
    {
        UIEventListener.Get(rebirth).onClick += OnReborn;
    }

    protected void OnEnable()
    {    
        tip.text = TextPool.Get(673);
        rebirthNotice.text = TextPool.Get(674);

        UpdateMoney();

        // Subscribed only while enabled; OnDisable removes the handler.
        ExpenseData.CoinChanged += OnCoinChanged;
    }

    protected void OnDisable()
    {
        ExpenseData.CoinChanged -= OnCoinChanged;
    }

    void OnCoinChanged(int roleid)
    {
        if(!UserManager.isOwner(roleid))
        {
            UpdateMoney();
        }
    }

    void UpdateMoney()
    {
        reliveMoney = ReliveMoney.From(DataPool.HeroID);
        // Coins are used while the coin price plus ExpenseData.ReliveCoin stays within
        // ExpenseData.CoinAtStart. For example, 10 + 20 against 30 picks coins, but 10 + 25
        // switches to gems.
        if(reliveMoney.coins + ExpenseData.ReliveCoin <= ExpenseData.CoinAtStart)
        {
            reliveMoney.gems = 0;
            priceIcon.spriteName = "Icon_RebirthCoin";
            rebirthPrice.text = reliveMoney.coins.ToString(CultureInfo.InvariantCulture);
        }
        else
        {
            reliveMoney.coins = 0;
            priceIcon.spriteName = "Icon_Bluegem";
            rebirthPrice.text = reliveMoney.gems.ToString(CultureInfo.InvariantCulture);
        }
    }

    void OnReborn(GameObject go)
    {
        Reborn();
    }

    public void Reborn()
    {
        // Any remaining coin price is charged in coins. Gems additionally require the player's
        // gems to cover the price plus ReliveGems.
        if(0 < reliveMoney.coins)
        {
            ExpenseData.CostCoin(UserManager.GetUserId(), reliveMoney.coins);
        }
        else if(0<reliveMoney.gems && reliveMoney.gems + ExpenseData.ReliveGems <=  UserManager.GetGem())
        {
            ExpenseData.CostGems(reliveMoney.gems);
        }
        else
        {
            // When neither currency applies, a notice is shown and no revive happens.
            Callboard.Show(30);
            return;
        }

        GameUIFacade.onRecover();
        TalkingDataGA.OnEvent("relive", "true");
    }

    public void View(bool forward)
    {
    }

    public void CountDownDead(int waittime)
    {
        if(gameObject.activeInHierarchy)
        {
            StartCoroutine(Countdown(waittime));
        }
    }

    IEnumerator Countdown(int cd)
    {
        // Remaining seconds are recomputed from a fixed end time, so slow frames don't make the
        // count drift. With cd 5, the label shows 5 and then the floor of the time left after each
        // one-second wait.
        float endTime = Time.time + cd;
        int tmpIndex = ++ cdIndex;
        // Stops when a newer countdown has started or time runs out; the label keeps its last
        // value.
        while (tmpIndex == cdIndex && cd > 0)
        {
            time.text = TextPool.Get(672, cd);
            yield return new WaitForSeconds(1);
            cd = Mathf.FloorToInt(endTime - Time.time);
        }
    }
}
