/*
 * Holds a death toolbar's labels, countdown and player entry, plus a list of role ids to step
 * through. SetNavigablePlayers must run before Navigate, which wraps the index in both directions.
 * onReborn fires the recover callback only when the reborn price is affordable and a handler is
 * set.
 */
using UnityEngine;
using System.Collections.Generic;
using client;
using client.data;
using System.Globalization;

public class BattleDeathToolbar : IToolbar
{
    public const int Reborn_Price_ID = 5;

    public UILabel              hp;
    public UILabel              ac;
    public Countdown            rebornTime;
    public FriendListItem       playerInfo;

    List<int> roleids = null;
    int current = -1;

    public void SetNavigablePlayers(List<int> roles)
    {
        roleids = roles;
        // IndexOf yields -1 when the hero is not in the list, so the first forward step lands on
        // index 0.
        current = roles.IndexOf(DataPool.HeroID);
    }

    public void onBack()
    {
    }

    public void onForward()
    {
    }

    public void onReborn()
    {
        Price rebornPrice = GameData.instance.getPrice(Reborn_Price_ID);
        if(UserManager.CanBuy(rebornPrice, 1u) && null != GameUIFacade.onRecover)
        {
            GameUIFacade.onRecover();
        }
    }

    int Navigate(bool forward = true)
    {
        // Adding Count before the modulo keeps the index non-negative: with 3 roles, stepping back
        // from 0 gives (0 - 1 + 3) % 3 = 2.
        current = (current + (forward ? 1 : -1) + roleids.Count) % roleids.Count;
        return roleids[current];
    }

    void UpdateInfo(int roleid)
    {
        PlayerData data = DataPool.GetPlayerData(roleid);
        // An unknown role leaves both labels unchanged.
        if(null == data)
        {
            return;
        }

        hp.text = data.hp.ToString(CultureInfo.InvariantCulture);
        ac.text = data.ac.ToString(CultureInfo.InvariantCulture);
    }
}
